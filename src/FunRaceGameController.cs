/*
 * Runs one race scene: it loads the level from a saved editor path or from the current room's map,
 * builds a player object for each lobby entry, then starts a countdown that moves the game into
 * the InGame state. In bot games it drives the whole race on this client: it checks every frame
 * who has crossed the finish line and, once every player has finished, sends a single JSON result
 * report. In online games it tells the server it is ready and then waits for TCP messages, which
 * it routes to the parser for the current game type. A kick or AFK timeout ends play for the local
 * player or marks a bot as finished and disconnected.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;
using FunRaceCommons;

public class FunRaceGameController : MonoBehaviour
{
    /// <summary>
    /// Set during InitNormalGame: true only in a bot game whose in-game tutorial the user has not
    /// completed yet.
    /// </summary>
    public bool IS_TUTORIAL = false;
    int controllingPlayerId;
    public int ControllingPlayerId
    {
        get
        {
            return controllingPlayerId;
        }
        set
        {
            controllingPlayerId = value;
        }
    }
    int controllingBotId;
    public int ControllingBotId
    {
        get
        {
            return controllingBotId;
        }
        set
        {
            controllingBotId = value;
        }
    }
    /// <summary>
    /// Guards the camera finish event so that it is raised at most once, whether it is triggered by
    /// CheckFinish or by a PlayerFinish server message.
    /// </summary>
    bool isControlledPlayerFinishedAlready = false;
    /// <summary>
    /// Ensures that CheckFinish sends the bot finish report only once, even though the all-finished
    /// condition stays true on every later frame.
    /// </summary>
    bool isBotFinishInfoSent = false;

    public GameState FunRaceGameState = GameState.Starting;
    public GameObject PlayerPrefab;
    static FunRaceGameController instance;
    PowerUpItemUpdateCaller powerUpItemUpdateCaller;
    public ParallaxController ParallaxController;
    /// <summary>
    /// Falls back to a scene search when Awake has not yet assigned the instance; it stays null
    /// only if no controller exists in the scene.
    /// </summary>
    public static FunRaceGameController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (FunRaceGameController)FindObjectOfType(typeof(FunRaceGameController));
                if (instance == null) ErrorPrinter.PrintError(nameof(FunRaceGameController), "Instance Property", "FunRaceGameController is STILL null!!!!", "Jordan");
            }
            return instance;
        }
    }

    public Builder LevelBuilder;
    private RankingManager rankingManager;
    private FunRaceSocketComponent funRaceSocketComponent;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        // Unsubscribed again in OnDestroy, so the static event does not keep calling a destroyed
        // controller after a scene change.
        EventManager.OnPlacementsSetted += EventManager_OnPlacementsSetted;
        Application.targetFrameRate = GameCommons.TargetFrameRate;
        rankingManager = new RankingManager();
        powerUpItemUpdateCaller = new PowerUpItemUpdateCaller();
    }

    IEnumerator Start()
    {
        // The socket listeners are registered before InitGame, so handlers already exist for the
        // server replies that follow the ready message.
        funRaceSocketComponent = new FunRaceSocketComponent();
        funRaceSocketComponent.Init();
        FunRaceGameState = GameState.Starting;
        GameServerTCPMessages();
        InitGame();
        InitParallaxBackgrounds();
        // Start is a coroutine only so that it can end by waiting for the end of the first frame;
        // all setup runs before that wait.
        yield return new WaitForEndOfFrame();
    }

    void OnDestroy()
    {
        FunRaceServerEventManager.Instance.Clear();
        LB_IdManager.Instance.clear();
        EventManager.OnPlacementsSetted -= EventManager_OnPlacementsSetted;
    }

    void InitGame()
    {
        isControlledPlayerFinishedAlready = false;
        controllingBotId = 0;
        // The room ID doubles as the map ID that is passed to LevelBuilder.LoadDataFromJson.
        int mapId = Singleton<SocketTCP>.Instance.currentRoomID;

        int isEditorMode = PlayerPrefs.GetInt("IsEditorMode");
        if (isEditorMode == 1)
        {
            LevelBuilder.LoadDataFromPath(PlayerPrefs.GetString("LoadedLevel"));
            InitEditorGame();

        }
        else
        {
            LevelBuilder.LoadDataFromJson(mapId);
            InitNormalGame();
        }
    }

    void InitEditorGame()
    {
        // Three placeholder lobby entries are created, but editorPlayerCount limits generation to
        // one player at lobby index 0.
        LobbyPlayer player1 = new LobbyPlayer(1, "1000000", true, "TestPlayer", 16, 1, false, -1, 1);
        LobbyPlayer player2 = new LobbyPlayer(1, "1000000", true, "TestPlayer", 18, 1, false, -1, 1);
        LobbyPlayer player3 = new LobbyPlayer(1, "1000000", true, "TestPlayer", 17, 1, false, -1, 1);
        Singleton<SocketTCP>.Instance.playersInLobby = new List<LobbyPlayer> { player1, player2, player3 };
        int editorPlayerCount = 1;
        for (int i = 0; i < editorPlayerCount; i++)
        {
            BasePlayer player = CharacterBuilder.GeneratePlayer(i);
            players.Add(player);
        }


        Map.Instance.SetupDataResolver();
        // SetStartEndPoint receives the players list, so the players must be generated before this
        // call.
        RulerManager.Instance.SetStartEndPoint(Map.Instance.GetStartPoint().x, Map.Instance.GetFinishPoint().x, players);

        StartingGame();
    }

    void InitNormalGame()
    {
        int playerCountInLobby = Singleton<SocketTCP>.Instance.playersInLobby.Count;
        bool isBotGame = Singleton<SocketTCP>.Instance.IsBotGame();
        // Finds the local player's ID; if more than one entry reports IsMyPlayer, the last one
        // wins.
        for (int i = 0; i < playerCountInLobby; i++)
        {
            if (Singleton<SocketTCP>.Instance.playersInLobby[i].IsMyPlayer())
            {
                controllingPlayerId = Singleton<SocketTCP>.Instance.playersInLobby[i].GetPlayerID();
            }
        }

        // Players are generated in lobby index order, so players[i] corresponds to
        // playersInLobby[i].
        for (int i = 0; i < playerCountInLobby; i++)
        {
            BasePlayer player = CharacterBuilder.GeneratePlayer(i);
            players.Add(player);
        }

        Map.Instance.SetupDataResolver();

        RulerManager.Instance.SetStartEndPoint(Map.Instance.GetStartPoint().x, Map.Instance.GetFinishPoint().x, players);

        if (isBotGame)
        {
            IS_TUTORIAL = false;
            // The tutorial ID for each game type is offset from runInGame by the enum value, e.g.
            // a game type with value 2 checks runInGame + 2.
            int tutorialMenuId = (int)EMenu.runInGame + (int)Singleton<SocketTCP>.Instance.gameType; //make iit exactly same as ea menu
            if (UserDataManager.Instance.userData.TutorialInfo.ContainsTutorialId((EMenu)tutorialMenuId))
            {
                StartingGame();
            }
            else
            {
                IS_TUTORIAL = true;
                EventManager.Instance.SetInGameTutorialStart();
                StartingGame();
            }
        }
        else
        {
            IS_TUTORIAL = false;
            // Online games do not start the countdown here; the server's 5504 reply to the ready
            // message calls StartingGame.
            StartCoroutine(SendReadyMessageToServer());
        }


        
        #region Tutorial-Codes
        // This runs after StartingGame has already begun; the coroutine's synchronous part (the
        // Starting state and first power-ups) has run, but the countdown has not.
        if (IS_TUTORIAL)
        {
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i].isAIPlayer)
                {
                    // Every AI opponent is given ability level -1 during the tutorial, and only
                    // the local player's buttons are checked.
                    players[i].SetAIAbilities(-1);
                }
                if (players[i].controlling)
                {
                    players[i].StartTutorialButtonChecks();
                }
            }
        }
        #endregion
    }

    void Update()
    {

        for (int i = 0; i < players.Count; i++)
        {
            players[i].ObjectUpdate();
        }

        // Finish detection runs locally only in bot games; in online games finishes arrive as
        // PlayerFinish messages through SendServerMessage.
        if (Singleton<SocketTCP>.Instance.IsBotGame())
        {
            CheckFinish();
        }

        if (FunRaceGameState == GameState.InGame)
        {
            rankingManager.Update();
            // The parallax uses the local player's velocity, so it depends on GetControllingPlayer
            // finding a player with controllingPlayerId.
            ParallaxController.MoveBackgrounds(GetControllingPlayer().ObjectRigidbody.velocity);
            RulerManager.Instance.UpdatePositions();
        }

        Map.Instance.MapUpdate();
        powerUpItemUpdateCaller.CallUpdates();
    }

    void FixedUpdate()
    {
        for (int i = 0; i < players.Count; i++)
        {
            players[i].ObjectFixedUpdate();
        }
    }

    /// <summary>
    /// Uses a linear search by playerID and returns null when no player has that ID;
    /// GetControllingPlayer and GetControllingBot both depend on it.
    /// </summary>
    public BasePlayer GetPlayerWithID(int id)
    {
        for (int i = 0; i < players.Count; i++)
        {
            if (players[i].playerID == id)
            {
                return players[i];
            }
        }
        return null;
    }

    public BasePlayer GetControllingPlayer()
    {
        return GetPlayerWithID(controllingPlayerId);
    }

    public BasePlayer GetControllingBot()
    {
        return GetPlayerWithID(controllingBotId);
    }

    /// <summary>
    /// Returns the first player whose Rank matches, or null if there is none.
    /// </summary>
    public BasePlayer GetPlayerWithRank(int rank)
    {
        for (int i = 0; i < players.Count; i++)
        {
            if (players[i].Rank == rank)
            {
                return players[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Expected layout: byte 0 is the sender ID, byte 1 is the power-up type, bytes 2-5 and 6-9 are
    /// single-precision x and y in the machine's byte order, so at least 10 bytes are needed.
    /// </summary>
    public void ParsePowerupCreateMessage(byte[] data)
    {
        int senderPlayerID = data[0];
        PowerUpType powerUpType = (PowerUpType)data[1];
        float x = System.BitConverter.ToSingle(data, 2);
        float y = System.BitConverter.ToSingle(data, 6);
        BasePowerupManager.Instance.UsePowerUp(powerUpType, 1, senderPlayerID, new Vector3(x, y));
    }

    public List<BasePlayer> players = new List<BasePlayer>();
    public FunRaceCharacterBuilder CharacterBuilder;
    public RunInGameTutorialManager InGameTutorialManager;

    void InitParallaxBackgrounds()
    {
        ParallaxController.Init();

        // A weather value that matches none of the three branches keeps whatever mode
        // ParallaxController.Init set.
        if (LevelBuilder.TerrainDataContainer.Weather == TerrainCommons.WEATHER_SPRING)
        {
            ParallaxController.ChangeModeToSpring();
        }
        else if (LevelBuilder.TerrainDataContainer.Weather == TerrainCommons.WEATHER_WINTER)
        {
            ParallaxController.ChangeModeToWinter();
        }
        else if (LevelBuilder.TerrainDataContainer.Weather == TerrainCommons.WEATHER_DESERT)
        {
            ParallaxController.ChangeModeToDesert();
        }
    }

    /// <summary>
    /// The ready message is sent 3 seconds after the scene starts; the 5503 listener registered
    /// just before it takes no action.
    /// </summary>
    IEnumerator SendReadyMessageToServer()
    {
        yield return new WaitForSeconds(3);
        Singleton<SocketTCP>.Instance.ListenAndRemoveSceneChanges(5503, delegate (int action, string response)
        {
        });
        Singleton<SocketTCP>.Instance.SendGameReadyMessage();
    }

    void PlayFinishTempleParticle()
    {
        var finishTemple = FindObjectOfType<FinishTemple>();
        if (finishTemple != null)
        {
            finishTemple.PlayParticle();
        }
    }

    /// <summary>
    /// C# remainder keeps the sign, so the result is 0-3 before the game-type offset, or -3 to 0 if
    /// the sum is negative; e.g. base 7 with index 2 gives 9 % 4 = 1, plus the Run start point for
    /// Run games.
    /// </summary>
    int GenerateOfflineRandomPowerUp(int baseValue, int playerIndex)
    {
        baseValue = (baseValue + playerIndex) % 4;

        switch (Singleton<SocketTCP>.Instance.gameType)
        {
            case GameType.Run:
                baseValue += PowerUpCommons.RunPowerUpsStartPoint;
                break;
            case GameType.Rope:
                baseValue += PowerUpCommons.RopePowerUpsStartPoint;
                break;
            case GameType.Car:
                baseValue += PowerUpCommons.CarPowerUpsStartPoint;
                break;
            default:
                break;
        }
        return baseValue;
    }

    void SetOfflineFirstRandomPowerups()
    {
        // First power-ups are handed out locally only in bot games; in online games they arrive
        // through the 5003 listener.
        if (Singleton<SocketTCP>.Instance.IsBotGame())
        {
            int randomLevelKat = Singleton<SocketTCP>.Instance.currentRoomID / Singleton<SocketUDP>.Instance.playerCountInRoom + players[0].Nickname[0];
            for (int i = 0; i < players.Count; i++)
            {
                if (players[i].isAIPlayer)
                {
                    players[i].AddPowerup((int)BasePowerupManager.Instance.GetRandomPowerup(players[i].isAIPlayer, players[i].playerID, true));
                }
                else if (players[i].controlling)
                {
                    var tutorialMenuId = (int)EMenu.runInGame + (int)Singleton<SocketTCP>.Instance.gameType;
                    if (!UserDataManager.Instance.userData.TutorialInfo.ContainsTutorialId((EMenu)tutorialMenuId))
                    {
                        // A tutorial player gets a fixed first power-up of 1 + gameType * 100,
                        // e.g. 201 when the game type's value is 2.
                        players[i].AddPowerup(1 + (int)Singleton<SocketTCP>.Instance.gameType * 100);
                    }
                    else
                    {
                        players[i].AddPowerup((int)BasePowerupManager.Instance.GetRandomPowerup(players[i].isAIPlayer, players[i].playerID, true));
                    }
                }
            }
        }
    }

    //Global game messages here is for game start or powerup usage or powerup take messages
    public void GameServerTCPMessages()
    {
        Singleton<SocketTCP>.Instance.ListenAndRemoveSceneChanges((int)GameAction.IN_GAME_ACTION, delegate (int action, byte[] data, int length)
        {
            // Empty payloads are dropped before they are parsed.
            if (data.Length > 0)
            {
                ParseTCPGameMessage(data);
            }
        });
    }

    /// <summary>
    /// The parser is chosen by the room's game type; any other type leaves the message unhandled.
    /// </summary>
    public void ParseTCPGameMessage(byte[] data)
    {
        switch (Singleton<SocketTCP>.Instance.gameType)
        {
            case GameType.Run:
                funRaceSocketComponent.FunRaceParser.ParseTCPRunMessage(data);
                break;
            case GameType.Rope:
                funRaceSocketComponent.FunRaceParser.ParseTCPRopeMessage(data);
                break;
            case GameType.Car:
                funRaceSocketComponent.FunRaceParser.ParseTCPCarMessage(data);
                break;
        }
    }

    /// <summary>
    /// A PowerUpToTake message needs no player, so it is handled before the player lookup; messages
    /// for unknown player IDs are ignored.
    /// </summary>
    public void SendServerMessage(GameServerMessage message)
    {
        if (message.type == GameServerMessageType.PowerUpToTake)
        {
            PowerUpBoxManager.Instance.SetPowerupBoxCollected(message.powerupBoxID);
            return;
        }
        BasePlayer tempPlayer = GetPlayerWithID(message.playerID);
        if (tempPlayer == null)
        {
            return;
        }
        if (message.type == GameServerMessageType.PlayerFinish)
        {
            tempPlayer.FinishGame(message.finishTime);
            // The camera event also requires OnGround, so a player who finishes in the air does
            // not trigger it from this message; in bot games CheckFinish can trigger it on a later
            // frame.
            if (!isControlledPlayerFinishedAlready && tempPlayer.isFinished && tempPlayer.controlling && tempPlayer.OnGround)
            {
                isControlledPlayerFinishedAlready = true;
                EventManager.Instance.ControlledPlayerFinishForCamera();
            }
            return;
        }
        // Non-finish messages about the local player or the bot this client drives are dropped, so
        // server data moves only the players simulated elsewhere.
        if (tempPlayer.playerID == controllingPlayerId)
            return;
        if (tempPlayer.playerID == controllingBotId)
            return;
        tempPlayer.ParseServerMessage(message);
    }

    /// <summary>
    /// Called by StartGame in bot games, or by the 5505 listener in online games, once the
    /// countdown has finished.
    /// </summary>
    public void StartGameWithTCP()
    {
        switch (Singleton<SocketTCP>.Instance.gameType)
        {
            case GameType.Run:
                break;
            case GameType.Rope:
                break;
            case GameType.Car:
                CameraMovementManager.instance.SetSize(12f, 1f);
                break;
        }
        Vector3 zero = new Vector3(0, 0, 0);

        var tutorialMenuId = (int)EMenu.runInGame + (int)Singleton<SocketTCP>.Instance.gameType;
        if (!UserDataManager.Instance.userData.TutorialInfo.ContainsTutorialId((EMenu)tutorialMenuId))
        {
            InGameTutorialManager.ActivateMovementButtons();
        }

        FunRaceSounds.AudioController.Instance.PlaySound(FunRaceSounds.SoundTypes.countDownGo, zero);
        FunRaceSounds.AudioController.Instance.PlaySound(FunRaceSounds.SoundTypes.raceStart, zero);


        BaseUIManager.Instance.DeactivatePanel(EMenu.countdown);

        FunRaceGameState = GameState.InGame;
        foreach (var item in players)
        {
            item.StartGame();
        }
        GameConnectionInfo info = RoomManager.instance.GetGameConnectionInfo();
        if (info.roomtype == (int)MultiplayerRoomType.ROBOT_ROOM)
        {
            // The AFK check runs only in robot rooms and is started by name; it loops for as long
            // as this component lives.
            StartCoroutine("CheckAFKStatus");
        }
    }

    public void StartingGame()
    {
        StartCoroutine(StartGame());
    }

    /// <summary>
    /// The countdown panel appears after 0.5 s and play begins 3 s later, so the state leaves
    /// Starting after about 3.5 s.
    /// </summary>
    IEnumerator StartGame()
    {
        FunRaceGameState = GameState.Starting;

        WaitForSeconds waitTime;
        waitTime = new WaitForSeconds(3);
        SetOfflineFirstRandomPowerups();

        yield return new WaitForSeconds(0.5f);
        BaseUIManager.Instance.ActivatePanel(EMenu.countdown);
        yield return waitTime;
        // In online games this only changes the state; the players themselves start when the
        // server's 5505 message calls StartGameWithTCP.
        FunRaceGameState = GameState.InGame;

        //BOT VARSA
        if (Singleton<SocketTCP>.Instance.IsBotGame())
        {
            StartGameWithTCP();
        }
    }

    IEnumerator ShowPodium(List<Places> placements)
    {
        PodiumManager podiumManager = new PodiumManager(placements);
        yield return new WaitForSeconds(1.5f);
    }

    /// <summary>
    /// Invoked through EventManager.OnPlacementsSetted; it switches to the Finish state, which
    /// stops the InGame-only updates in Update and blocks any later finish report.
    /// </summary>
    private void EventManager_OnPlacementsSetted(List<Places> placements)
    {
        FunRaceGameState = GameState.Finish;
        StartCoroutine(nameof(ShowPodium), placements);
        BaseUIManager.Instance.FinishGame();
    }

    /// <summary>
    /// A player has reached the finish once its x position is at or past the map's finish x; y is
    /// not considered.
    /// </summary>
    bool IsReachFinish(BasePlayer player)
    {
        if (Map.Instance.GetFinishPoint().x <= player.transform.position.x)
            return true;
        return false;
    }

    void SendBotFinishGameInfo()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();

        // For a game type other than the three listed, the report is sent without a gametype key.
        switch (Singleton<SocketTCP>.Instance.gameType)
        {
            case GameType.Run:
                dic.Add("gametype", GameServerCommons.RUN_GAME_TYPE);
                break;
            case GameType.Rope:
                dic.Add("gametype", GameServerCommons.ROPE_GAME_TYPE);
                break;
            case GameType.Car:
                dic.Add("gametype", GameServerCommons.CAR_GAME_TYPE);
                break;
        }

        dic.Add("gamemap", Singleton<SocketTCP>.Instance.currentRoomID.ToString());
        float totalTime = 0;
        List<BotFinishInfo> infos = new List<BotFinishInfo>();
        foreach (BasePlayer item in players)
        {
            // finishTime is divided by 1000, e.g. 65400 becomes 65.4, and endtime is the largest
            // of these values across all players.
            if (item.finishTime / 1000f > totalTime)
            {
                totalTime = item.finishTime / 1000f;
            }
            infos.Add(new BotFinishInfo(item.playerID, item.finishTime / 1000f, item.userID, item.isDisconnected));
        }

        dic.Add("endtime", totalTime);
        dic.Add("places", infos);

        // In editor mode the report is built but not sent.
        int isEditorMode = PlayerPrefs.GetInt("IsEditorMode");
        if (isEditorMode == 1)
        {
            //do nothing
        }
        else
        {
            Singleton<SocketTCP>.Instance.SendJson(1010, JsonConvert.SerializeObject(dic));
        }
    }

    void CheckFinish()
    {
        int finishedPlayerCount = 0;
        for (int i = 0; i < players.Count; i++)
        {
            var item = players[i];
            // Only players that can be controlled or are AI are checked for crossing the finish
            // line; players already flagged as finished are still counted below.
            if (item.CanControlOrAI() && !item.isFinished && IsReachFinish(item))
            {
                item.isFinished = true;
                EventManager.Instance.PlayerFinished(item);
                item.SendFinishMessage();
                PlayFinishTempleParticle();

                if (!item.isAIPlayer)
                {
                    ParallaxController.StopTheParallax();
                }
            }
            if (item.isFinished)
            {
                finishedPlayerCount++;
            }

            if (!isControlledPlayerFinishedAlready && item.controlling && item.isFinished && item.OnGround)
            {
                isControlledPlayerFinishedAlready = true;
                EventManager.Instance.ControlledPlayerFinishForCamera();


            	//If Tutorial Enabled, Start Slow NPC Checking
            	if (IS_TUTORIAL)
                {
                    // Started only once the local player has finished, so the guard inside
                    // TutorialKickSlowNPCs lets its kicks through.
                    StartCoroutine(nameof(TutorialKickSlowNPCs));
                }
            }
        }

        // Runs every frame once all have finished; the report is sent only once.
        if (FunRaceGameState == GameState.InGame && finishedPlayerCount == players.Count && !isBotFinishInfoSent)
        {
            isBotFinishInfoSent = true;
            SendBotFinishGameInfo();
        }
    }

    public void PlayerKicked(int type, string comment)
    {
        // The local player is always the one kicked here; type is cast directly to KickType to
        // build the message text.
        GetPlayerWithID(controllingPlayerId).Kicked();

        KickType kickType = (KickType)type;
        string kickMessage = "You have been kicked due to " + kickType.ToString() + " - " + comment;
        DataEventManager.Instance.SetDataEvent(DataEventType.PLAYER_KICKED, new DataEventArgs() { StringValue = kickType.ToString() });
        EventManager.Instance.SetDefaultPopupMessage((response) =>
        {
            // Response 0 closes the TCP connection and reloads scene index 0.
            if (response == 0)
            {
                Singleton<SocketTCP>.Instance.CloseConnection();
                SceneManager.LoadScene(0);
            }
        },
            kickMessage,
            hasCloseButton: true,
            hasButton1: false,
            hasButton2: false
            );
    }

    public void BotKicked(int id)
    {
        PlayerDisconnected(id);
        GameFlowInfo.Instance.SetDisconnectMessage(id);
    }

    /// <summary>
    /// Looks up the player by ID and calls DisconnectPlayer; this also serves as the first step of
    /// BotKicked.
    /// </summary>
    public void PlayerDisconnected(int playerid)
    {
        GetPlayerWithID(playerid).DisconnectPlayer();
    }

    /// <summary>
    /// Every 10 seconds it records each player's position, then checks movement against a threshold
    /// of 2; the position is recorded again at the start of each pass.
    /// </summary>
    IEnumerator CheckAFKStatus()
    {
        while (true)
        {
            foreach (BasePlayer item in players)
            {
                item.SetFirstCheckPos();
            }
            yield return new WaitForSeconds(10f);
            foreach (BasePlayer item in players)
            {
                if (!item.isFinished)
                {
                    bool isAFK = item.CalculateAFKStatus(2f);
                    if (isAFK && !item.isDisconnected)
                    {
                        // An idle local player is kicked from the game, while an idle bot is
                        // marked disconnected and finished; the isDisconnected check stops the
                        // same bot from being kicked twice.
                        if (item.controlling)
                        {
                            PlayerKicked(0, "Don't stay idle!");
                        }
                        else
                        {
                            var can_kick_bot = true;
                            // During the tutorial, bots are not kicked while the local player is
                            // still racing.
                            if (IS_TUTORIAL && !GetControllingPlayer().isFinished)
                            {
                                can_kick_bot = false;
                            }
                            if (can_kick_bot)
                            {
                                BotKicked(item.playerID);
                                item.isDisconnected = true;
                                item.isFinished = true;
                                EventManager.Instance.PlayerFinished(item);
                            }
                        }
                    }
                }
            }
        }
    }

    //Copy of CheckAFKStatus() to catch AI player that took up too much
    IEnumerator TutorialKickSlowNPCs()
    {
        // Runs once: 10 seconds after the local player finishes, every player still unfinished is
        // kicked, with no idle check.
        yield return new WaitForSeconds(10f);
        foreach (BasePlayer item in players)
        {
            if (!item.isFinished)
            {
                var can_kick_bot = true;
                if (IS_TUTORIAL && !GetControllingPlayer().isFinished)
                {
                    can_kick_bot = false;
                }
                if (can_kick_bot)
                {
                    BotKicked(item.playerID);
                    item.isDisconnected = true;
                    item.isFinished = true;
                    EventManager.Instance.PlayerFinished(item);
                }
            }
        }
    }

    
}
