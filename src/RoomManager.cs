/*
 * Drives the match flow from search to scene load over the game's socket connection. Start picks
 * the menu panel and registers protocol handlers. A completed match is parsed into
 * gameConnectionInfo and may move the connection to another server, after which LoginToRoom sends
 * a room login. The server's "ready" game data then feeds SetLobbyPlayers, which fills the lobby
 * list shared with SocketTCP, fires data events and loads the game scene after a short audio
 * delay. gameConnectionInfo and sendGameRequest carry state between the match handler, the login
 * callback and the lobby setup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FunRaceSounds;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class RoomManager : MonoBehaviour
{
    /// <summary>
    /// JsonUtility fills these fields from the room login reply, so their names must match its keys
    /// "status" and "playerNo".
    /// </summary>
    [Serializable]
    public class RoomConnection
    {
        public string status;
        public int playerNo;
    }

    /// <summary>
    /// Id, size, type, map and game type of the current room; written by the match-completed
    /// handler, the int LoginToRoom overload and the editor path, and read when logging in and
    /// building the lobby.
    /// </summary>
    private GameConnectionInfo gameConnectionInfo;

    private string socialRoomName;

    public List<LobbyPlayer> playersInLobby;

    public bool isMaster;
    public int playerNo;

    bool behaviorStarted;

    /// <summary>
    /// Set when the match is on another server; the login callback registered in Start clears it
    /// and sends the room login once.
    /// </summary>
    bool sendGameRequest;

    /// <summary>
    /// Recorded only when a real matchmaking request is sent, so the match-completed handler can
    /// time the search.
    /// </summary>
    DateTime matchingStartTime;
    
    public GameConnectionInfo GetGameConnectionInfo()
    {
        return gameConnectionInfo;
    }

    public void SetGameConnectionInfo(GameConnectionInfo info)
    {
        gameConnectionInfo = info;
    }

    public void SetSocialRoomName(string roomName)
    {
        socialRoomName = roomName;
    }

    public string GetSocialRoomName()
    {
        return socialRoomName;
    }

    /// <summary>
    /// Assigned in Start rather than Awake, so it is null until this component's Start has run.
    /// </summary>
    public static RoomManager instance;
    /// <summary>
    /// One-shot flag: SendSearchRequest reads it and resets it on every call.
    /// </summary>
    bool isTutorialSearch = false;
    void Start()
    {
        instance = this;
        // A player who has not finished the play tutorial always lands on the play panel; others
        // return to the panel named by the last choice stored in PlayerPrefs, or to the main
        // panel.
        if (!UserDataManager.Instance.userData.TutorialInfo.ContainsTutorialId(EMenu.play))
            BaseUIManager.Instance.ActivatePanel(EMenu.play);
        else
        {
            if (PlayerPrefs.GetString("LastDecision").Equals("PlayAgain"))
                BaseUIManager.Instance.ActivatePanel(EMenu.play);
            else if (PlayerPrefs.GetString("LastDecision").Equals("PlayAgainSocial"))
                BaseUIManager.Instance.ActivatePanel(EMenu.social);
            else
                BaseUIManager.Instance.ActivatePanel(EMenu.main);
        }
        // The same list object is handed to SocketTCP, and later code clears and refills it rather
        // than replacing it, so both keep seeing the same players.
        playersInLobby = new List<LobbyPlayer>();
        SocketTCP.Instance.playersInLobby = playersInLobby;
        // Runs on each login but only acts when the match handler has asked for a server switch.
        SocketTCP.Instance.GetComponent<LoginManager>().AddLoginCallback(() =>
        {
            if (sendGameRequest)
            {
                sendGameRequest = false;
                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                {
                    // Random.Range with int arguments excludes the upper bound, so the character
                    // id is 0 to 3.
                    LoginToRoom(gameConnectionInfo.iid, gameConnectionInfo.roomsize,
                        (GameType) gameConnectionInfo.gametype, gameConnectionInfo.gamemap,
                        PlayerPrefs.GetString("Nickname"), Random.Range(0, 4), gameConnectionInfo.roomtype);
                });
            }
        });

        SocketTCP.Instance.ListenAndRemoveSceneChanges((int) Protocol.ResponseRoomLogin, (action, response) =>
        {
            RoomConnection roomConnection = JsonUtility.FromJson<RoomConnection>(response);

            playerNo = roomConnection.playerNo;
            // Success is decided by "ok" appearing anywhere in the raw reply rather than by the
            // parsed status; playerNo is stored in either case.
            if (response.Contains("ok"))
            {
                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                {
                });
            }
            else
            {
                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                {
                    AlertManager.instance.ShowAlertMessage("Room is in use", 2);
                    SocketTCP.Instance.LogoutRoom();
                });
                Debug.LogWarning("login room error");
            }
        });

        SocketTCP.Instance.ListenAndRemoveSceneChanges((int) Protocol.GameData, (action, response) =>
        {
            GameData gameData = JsonUtility.FromJson<GameData>(response);
            // A type such as "game-ready" matches; the game type comes from the stored connection
            // info, so gameConnectionInfo must already be set when this message arrives.
            if (gameData.type.Contains("ready"))
            {
                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                {
                    SocketTCP.Instance.gameType = (GameType) gameConnectionInfo.gametype;
                    EventManager.Instance.SetGameStarting();
                    SetLobbyPlayers(gameData);
                });
            }
        });

        SocketTCP.Instance.ListenAndRemoveSceneChanges((int) Protocol.RequestMatchMaking, (action, response) =>
        {
        });

        SocketTCP.Instance.ListenAndRemoveSceneChanges((int) Protocol.ResponseMatchCompleted, (action, response) =>
        {
            // Newtonsoft yields a loose dictionary here; nested objects such as params and server
            // come back as JSON objects, and their text is parsed again below.
            Dictionary<string, object> valuePairs = JsonConvert.DeserializeObject<Dictionary<string, object>>(response);
            bool isRobot = false;
            if (valuePairs["status"].ToString() == "ok")
            {
                DateTime currentTime = DateTime.Now;
                // A reply arriving 7.5 seconds after the matchmaking request gives 7.5.
                double matchingSeconds = (currentTime - matchingStartTime).TotalSeconds;
                Dictionary<string, object> roomParams =
                    JsonConvert.DeserializeObject<Dictionary<string, object>>(valuePairs["params"].ToString());
                gameConnectionInfo = new GameConnectionInfo
                {
                    iid = valuePairs["iid"].ToString(), gametype = int.Parse(roomParams["gametype"].ToString()),
                    roomsize = int.Parse(roomParams["roomsize"].ToString()),
                    roomtype = int.Parse(roomParams["roomtype"].ToString()),
                    gamemap = roomParams["gamemap"].ToString()
                };

                // A real room reports success with the matching time; an open room reports a
                // failed real match with value 1; any other room type is treated as a robot match
                // and reports value 3.
                if (gameConnectionInfo.roomtype == (int) MultiplayerRoomType.REAL_ROOM) //real friend
                {
                    DataEventManager.Instance.SetDataEvent(DataEventType.MATCH_MAKING_SUCCEED_REAL,
                        new DataEventArgs {extraInfo=matchingSeconds});
                }
                else if (gameConnectionInfo.roomtype == (int) MultiplayerRoomType.OPEN_ROOM) // open room
                {
                    DataEventManager.Instance.SetDataEvent(DataEventType.MATCH_MAKING_FAILED_REAL,
                        new DataEventArgs {IntegerValue = 1});
                }
                else // robot matching
                {
                    isRobot = true;
                    DataEventManager.Instance.SetDataEvent(DataEventType.MATCH_MAKING_FAILED_REAL,
                        new DataEventArgs {IntegerValue = 3});
                }

                Dictionary<string, string> serverInfo =
                    JsonConvert.DeserializeObject<Dictionary<string, string>>(valuePairs["server"].ToString());
                string serverIp = serverInfo["ip"];
                bool needsChange = true;
                if (serverIp == SocketTCP.Instance.server)
                {
                    needsChange = false;
                }

                // Robot rooms and rooms on the current server log in straight away; robot rooms do
                // so even when the server ip differs.
                if (isRobot || !needsChange)
                {
                    UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        LoginToRoom(gameConnectionInfo.iid, gameConnectionInfo.roomsize,
                            (GameType) gameConnectionInfo.gametype, gameConnectionInfo.gamemap,
                            PlayerPrefs.GetString("Nickname"), Random.Range(0, 4), gameConnectionInfo.roomtype);
                    });
                    return;
                }

                // Otherwise the flag is set first, then the TCP and UDP connections are closed and
                // reopened to the new ip; the login callback from Start then performs the room
                // login with the stored info.
                sendGameRequest = true;
                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                {
                    SocketTCP.Instance.CloseConnection();
                    SocketTCP.Instance.CloseUDPConnection();
                    SocketTCP.Instance.ConnectToSocket(serverIp);
                });
            }
        });
    }

    public void SetTutorialSearch()
    {
        isTutorialSearch = true;
    }
    /// <summary>
    /// Picks the request by mode and latency: a tutorial search sends a delayed robot-game request;
    /// otherwise an average ping under 200 asks for real matchmaking and anything else asks for a
    /// robot game, so a ping of 150 matches with players while 200 or 250 gets robots.
    /// </summary>
    public void SendSearchRequest(GameType type)
    {
        if (!isTutorialSearch)
        {
            if (SocketTCP.Instance.GetComponent<PingCalculator>().GetAveragePing() < 200) 
            {
                // For a game type whose value is 2, this sends {"id":"1","gametype":2}.
                string searchJson = "{\"id\":\"1\",\"gametype\":" + (int) type + "}";
                SocketTCP.Instance.SendJson((int) Protocol.RequestMatchMaking, searchJson);
                matchingStartTime = DateTime.Now;
                DataEventManager.Instance.SetDataEvent(DataEventType.MATCH_MAKING_START_REAL, null);
            }
            else
            {
                string searchJson = "{\"gametype\":" + (int) type + "}";
                SocketTCP.Instance.SendJson((int) Protocol.RequestRobotGame, searchJson);
                DataEventManager.Instance.SetDataEvent(DataEventType.MATCH_MAKING_START_ROBOT, null);
            }
        }
        else
        {
            // StartCoroutine by name needs the string to match the method name exactly; this path
            // records no start time and fires no analytics event.
            StartCoroutine("HoldForMatchingTutorial", type);
        }
        
        // Cleared after every call, so SetTutorialSearch affects only the next search.
        isTutorialSearch = false;
    }

    IEnumerator HoldForMatchingTutorial(GameType type)
    {
        yield return new WaitForSeconds(2f);
        string searchJson = "{\"gametype\":" + (int) type + "}";
        SocketTCP.Instance.SendJson((int) Protocol.RequestRobotGame, searchJson);
    }
    public void LoginToRoom(int id)
    {
        // This overload uses the full id as the room id and sends only the iid.
        SocketTCP.Instance.currentRoomID = id;
        string room = "{\"iid\":\"" + id + "\"}";
        SocketTCP.Instance.SendJson((int) Protocol.RequestRoomLogin, room);
    }

    public void LoginToRoom(int id, int roomSize, GameType type, int mapID, string playerName, int characterID,
        bool isBotGame)
    {
        gameConnectionInfo = new GameConnectionInfo();
        gameConnectionInfo.iid = id.ToString();
        gameConnectionInfo.gametype = (int) type;
        gameConnectionInfo.roomsize = roomSize;
        gameConnectionInfo.roomtype = isBotGame ? (int) MultiplayerRoomType.ROBOT_ROOM : (int) MultiplayerRoomType.REAL_ROOM;
        // Map and room id both come from the last digit of id, so id 23 gives gamemap "3" and room
        // 3, while the JSON carries the mapID argument as mapIID.
        gameConnectionInfo.gamemap = (id % 10).ToString();
        SocketTCP.Instance.currentRoomID = id % 10;
        // roomBot goes out as a JSON boolean, matching the ROBOT_ROOM or REAL_ROOM type stored
        // above.
        string room = "{\"iid\":\"" + id + "\",\"size\":" + roomSize + ",\"gType\":" + (int) type + ",\"mapIID\":\"" +
                      mapID + "\",\"playerName\":\"" + playerName + "\",\"characterID\":" + characterID +
                      ",\"roomBot\":" + (isBotGame ? "true" : "false") +
                      "}";
        SocketTCP.Instance.SendJson((int) Protocol.RequestRoomLogin, room);
    }



    /// <summary>
    /// Runs the room login and game-ready steps locally without sending anything: it stores a
    /// one-player robot room, parses a fixed successful login reply for playerNo 1, and builds game
    /// data holding one bot player named "Editor" for SetLobbyPlayers on the main thread. Unlike
    /// the network GameData handler, it does not call SetGameStarting.
    /// </summary>
    public void LoginToRoomForEditor(int id, GameType type, int mapID, int characterID, int characterLevel)
    {
        gameConnectionInfo = new GameConnectionInfo();
        gameConnectionInfo.iid = id.ToString();
        gameConnectionInfo.gametype = (int) type;
        gameConnectionInfo.roomsize = 1;
        gameConnectionInfo.roomtype = (int) MultiplayerRoomType.ROBOT_ROOM;
        gameConnectionInfo.gamemap = (id % 10).ToString();
        SocketTCP.Instance.currentRoomID = id % 10;
        SocketUDP.Instance.playerCountInRoom = gameConnectionInfo.roomsize;

        string response = "{\"playerNo\":1,\"status\":\"ok\"}";

        RoomConnection roomConnection = JsonUtility.FromJson<RoomConnection>(response);

        playerNo = roomConnection.playerNo;
        if (response.Contains("ok"))
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
            });
        }

        GameData gameData = new GameData();
        gameData.gameid = "G1090";
        gameData.playerno = 1;
        gameData.type = "game-ready";
        PlayerData me = new PlayerData();
        me.botowner = 0;
        me.characterid = characterID;
        me.characterlevel = characterLevel;
        me.isbot = true;
        me.playerid = 1;
        me.playername = "Editor";
        me.userid = "123";
        // The single player's playerid equals playerno, so SetLobbyPlayers marks it as the local
        // player and registers no opponent character data.
        gameData.playerlist.Add(me);
        if (gameData.type.Contains("ready"))
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                SocketTCP.Instance.gameType = (GameType) gameConnectionInfo.gametype;
                SetLobbyPlayers(gameData);
            });
        }
    }

    public void LoginToRoom(string id, int roomSize, GameType type, string mapID, string playerName, int characterID,
        int roomType)
    {
        // The room id is parsed from mapID, so a non-numeric map id makes int.Parse throw
        // FormatException before anything is sent.
        SocketTCP.Instance.currentRoomID = int.Parse(mapID);
        SocketUDP.Instance.playerCountInRoom = roomSize;

        // roomType is cast straight to RoomType and also sent as a number under roomtype.
        SocketTCP.Instance.roomType = (RoomType) roomType;
        string room = "{\"iid\":\"" + id + "\",\"size\":" + roomSize + ",\"gType\":" + (int) type + ",\"mapIID\":\"" +
                      mapID + "\",\"playerName\":\"" + playerName + "\",\"characterID\":" + characterID +
                      ",\"roomtype\":" + roomType + "}";
        SocketTCP.Instance.SendJson((int) Protocol.RequestRoomLogin, room);
    }

    /// <summary>
    /// Publishes the game data and connection info, marks a bot game from the room type, and
    /// rebuilds playersInLobby in server order, flagging the entry whose playerid equals
    /// gameData.playerno as the local player.
    /// </summary>
    public void SetLobbyPlayers(GameData gameData)
    {
        DataEventManager.Instance.SetDataEvent(DataEventType.GAME_DATA_SETTED, new DataEventArgs {extraInfo = gameData});
        DataEventManager.Instance.SetDataEvent(DataEventType.GAME_CONNECTION_INFO_SETTED,
            new DataEventArgs {extraInfo = gameConnectionInfo});
        DataEventManager.Instance.SetDataEvent(DataEventType.MATCH_COMPLETED, null);

        SocketTCP.Instance.isBotGame = gameConnectionInfo.roomtype == (int) MultiplayerRoomType.ROBOT_ROOM;

        playersInLobby.Clear();
        CharacterData[] characterDatas = new CharacterData[gameData.playerlist.Count - 1];
        int counter = 1;
        for (int i = 0; i < gameData.playerlist.Count; i++)
        {
            PlayerData player = gameData.playerlist[i];
            LobbyPlayer lobbyPlayer = new LobbyPlayer(player.playerid, player.userid,
                player.playerid == gameData.playerno, player.playername, player.characterid, player.characterlevel,
                player.isbot, player.botowner, player.botlevel);
            playersInLobby.Add(lobbyPlayer);
            // Each opponent becomes a CharacterData registered under slots numbered from 1:
            // players 1, 2 and 3 with playerno 2 put player 1 in slot 1 and player 3 in slot 2.
            if (player.playerid != gameData.playerno)
            {
                CharacterData characterData = new CharacterData
                {
                    CharacterId = player.characterid, PlayerLevel = player.characterlevel, PlayerName = player.playername,
                    isMyPlayer = player.playerid == gameData.playerno
                };
                // Skill ids depend on SocketTCP's gameType, which both callers set before calling
                // this method.
                characterData.SetSpecialPowerIds(CharacterManager.Instance.GetSkillIds(player.characterid,
                    player.characterlevel, SocketTCP.Instance.gameType));
                EventManager.Instance.SetCharacterData(counter++, characterData);
            }
        }

        StartCoroutine(StartSceneLoading());
    }

    /// <summary>
    /// Reads the opponents-found clip length, waits 3 seconds, stops the ticking and music, then
    /// waits 0.05 seconds plus the clip length; with a 1.2-second clip, the scene loads about 4.25
    /// seconds after the call.
    /// </summary>
    IEnumerator StartSceneLoading()
    {
        float clipLength = AudioController.Instance.GetAudioClip(SoundTypes.opponentsFound).length;

        yield return new WaitForSeconds(3);

        AudioController.Instance.StopTicking();
        AudioController.Instance.StopMusicSound();

        yield return new WaitForSeconds(0.05f);

        yield return new WaitForSeconds(clipLength);
        // Saves the game type as LastType 1, 2 or 3 before loading; any other game type loads no
        // scene.
        switch (SocketTCP.Instance.gameType)
        {
            case GameType.Run:
                PlayerPrefs.SetInt("LastType", 1);
                SceneManager.LoadScene(2);
                break;
            case GameType.Rope:
                PlayerPrefs.SetInt("LastType", 2);
                SceneManager.LoadScene(3);
                break;
            case GameType.Car:
                PlayerPrefs.SetInt("LastType", 3);
                SceneManager.LoadScene(4);
                break;
        }
    }

    public void SetLobbyPlayers(int playerCount)
    {
        // Clears the lobby list and queues the same scene load as StartSceneLoading, without its
        // audio delay.
        playersInLobby.Clear();
        for (int i = 0; i < playerCount; i++)
        {
            
        }

        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            switch (SocketTCP.Instance.gameType)
            {
                case GameType.Run:
                    PlayerPrefs.SetInt("LastType", 1);
                    SceneManager.LoadScene(2);
                    break;
                case GameType.Rope:
                    PlayerPrefs.SetInt("LastType", 2);
                    SceneManager.LoadScene(3);
                    break;
                case GameType.Car:
                    PlayerPrefs.SetInt("LastType", 3);
                    SceneManager.LoadScene(4);
                    break;
                default:
                    break;
            }
        });
    }

    /// <summary>
    /// Scene indices here match the other loaders: Run 2, Rope 3, Car 4.
    /// </summary>
    public void SetLobbyPlayersForBotGame(int playerCount)
    {
        // System.Random.Next excludes its upper bound, so playerNo falls in 1 to playerCount (1 to
        // 4 for four players); the lobby list is left empty.
        playersInLobby.Clear();

        System.Random rand = new System.Random();

        playerNo = rand.Next(1, playerCount + 1);

        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            switch (SocketTCP.Instance.gameType)
            {
                case GameType.Run:
                    PlayerPrefs.SetInt("LastType", 1);
                    SceneManager.LoadScene(2);
                    break;
                case GameType.Rope:
                    PlayerPrefs.SetInt("LastType", 2);
                    SceneManager.LoadScene(3);
                    break;
                case GameType.Car:
                    PlayerPrefs.SetInt("LastType", 3);
                    SceneManager.LoadScene(4);
                    break;
                default:
                    break;
            }
        });
    }
}
