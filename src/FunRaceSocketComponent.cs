/*
 * Registers the race's TCP listeners by action code and creates the parser used for in-game
 * messages. The socket callbacks queue every handler onto Unity's main thread through
 * UnityMainThreadDispatcher before touching any game object. Most handlers act through the
 * controller singleton and its player list. 5504 starts the countdown and 5505 starts play. 5506
 * applies final placings and rewards. Other codes handle power-ups, disconnections, kicks and bot
 * takeovers. Init must run before the controller initialises the game, because the controller uses
 * FunRaceParser when it parses in-game messages.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class FunRaceSocketComponent
{
    /// <summary>
    /// Assigned in Init; the controller's ParseTCPGameMessage depends on it.
    /// </summary>
    public FunRaceSocketParser FunRaceParser;

    public void Init()
    {
        FunRaceParser = new FunRaceSocketParser();

        // int action, byte[] data, int length
        Singleton<SocketTCP>.Instance.ListenAndRemoveSceneChanges(5504, delegate (int action, byte[] data, int length)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(delegate ()
            {
                FunRaceGameController.Instance.StartingGame();
            });
        });

        // int action, byte[] data, int length
        Singleton<SocketTCP>.Instance.ListenAndRemoveSceneChanges(5505, delegate (int action, byte[] data, int length)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(delegate ()
            {
                FunRaceGameController.Instance.StartGameWithTCP();
            });
        });

        // int action, string response
        Singleton<SocketTCP>.Instance.ListenAndRemoveSceneChanges(5506, delegate (int action, string response)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(delegate ()
            {
                // Each player is matched to an entry in places by playerid, in a nested loop, and
                // gets its position and time from that entry.
                EndMessage endMessage = JsonUtility.FromJson<EndMessage>(response);
                EventManager.Instance.SetPlacements(endMessage.places);
                foreach (var item in FunRaceGameController.Instance.players)
                {
                    for (int i = 0; i < endMessage.places.Count; i++)
                    {
                        if (item.playerID == endMessage.places[i].playerid)
                        {
                            item.SetEndInfo(endMessage.places[i].position, endMessage.places[i].time);
                            if (endMessage.places[i].reward)
                            {
                                // A reward entry triggers the reward event and a chest slot
                                // refresh for that place.
                                DataEventManager.Instance.SetDataEvent(DataEventType.END_GAME_REWARD_SETTED, new DataEventArgs() { extraInfo = endMessage.places[i].rewardlist });
                                ChestManager.Instance.GetChestSlotInfos(null);
                            }
                        }
                    }
                }

                // The finish events are raised only after every player has received its end info.
                EventManager.Instance.SetGameFinished();
                DataEventManager.Instance.SetDataEvent(DataEventType.FINISH_TYPE_SETTED, new DataEventArgs() { StringValue = FunRaceCommons.DataCommons.FinishType.TimeUp });
                DataEventManager.Instance.SetDataEvent(DataEventType.FINISH_GAME, null);
            });
        });

        // int action, string response
        Singleton<SocketTCP>.Instance.ListenAndRemoveSceneChanges(5003, delegate (int action, string response)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(delegate ()
            {
                // The JSON must contain integer playerid and pID keys; the power-up is given to
                // the player with that ID.
                Dictionary<string, int> val = JsonConvert.DeserializeObject<Dictionary<string, int>>(response);
                FunRaceGameController.Instance.GetPlayerWithID(val["playerid"]).AddPowerup(val["pID"]);
            });
        });

        // int action, byte[] data, int length
        Singleton<SocketTCP>.Instance.ListenAndRemoveSceneChanges(5400, delegate (int action, byte[] data, int length)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(delegate ()
            {
                // The raw bytes are passed through unchanged; the layout is read by the
                // controller.
                FunRaceGameController.Instance.ParsePowerupCreateMessage(data);
            });
        });

        // int action, byte[] data, int length
        Singleton<SocketTCP>.Instance.ListenAndRemoveSceneChanges(5401, delegate (int action, byte[] data, int length)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(delegate ()
            {
                // Bytes 0-2 are the power-up ID, the sender and the target; the item is
                // deactivated before any hit is applied.
                int powerupid = data[0];
                int sender = data[1];
                int target = data[2];
                BasePowerupManager.Instance.DeactivatePowerupItem(powerupid);
                BasePlayer player = FunRaceGameController.Instance.GetPlayerWithID(sender);
                // A hit is applied only for a sender ID above 0 whose player is not protected.
                if (sender > 0 && !player.IsProtected)
                {
                    player.OnRemoteHit(PowerUpType.RunMine, powerupid, target, powerupid);
                }
            });
        });

        // int action, string response
        Singleton<SocketTCP>.Instance.ListenAndRemoveSceneChanges(5501, delegate (int action, string response)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(delegate ()
            {
                Dictionary<string, int> val = JsonConvert.DeserializeObject<Dictionary<string, int>>(response);
                FunRaceGameController.Instance.PlayerDisconnected(val["playerID"]);
                GameFlowInfo.Instance.SetDisconnectMessage(val["playerID"]);
            });
        });

        // int action, string response
        Singleton<SocketTCP>.Instance.ListenAndRemoveSceneChanges(5502, delegate (int action, string response)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(delegate ()
            {
                Dictionary<string, string> val = JsonConvert.DeserializeObject<Dictionary<string, string>>(response);
                // The status arrives as a string and is parsed to an int; the comment is optional
                // and defaults to an empty string.
                FunRaceGameController.Instance.PlayerKicked(int.Parse(val["status"]), val.ContainsKey("comment") ? val["comment"] : string.Empty);
            });
        });

        // int action, string response
        Singleton<SocketTCP>.Instance.ListenAndRemoveSceneChanges(5200, delegate (int action, string response)
        {
            UnityMainThreadDispatcher.Instance().Enqueue(delegate ()
            {
                // Values come out as objects, so each one goes through ToString before it is
                // parsed to a number.
                Dictionary<string, object> dic = JsonConvert.DeserializeObject<Dictionary<string, object>>(response);

                int botOwnerId = int.Parse(dic["botownerid"].ToString());
                int botplayerid = int.Parse(dic["botplayerid"].ToString());
                byte botlevel = byte.Parse(dic["botlevel"].ToString());

                BasePlayer botPlayer = FunRaceGameController.Instance.GetPlayerWithID(botplayerid);
                float posX = float.Parse(dic["posx"].ToString());
                float posY = float.Parse(dic["posy"].ToString());

                float velX = float.Parse(dic["velx"].ToString());
                float velY = float.Parse(dic["vely"].ToString());

                // Only the client that owns the bot makes it a locally driven bot and sets its
                // position, velocity and the controller's ControllingBotId; every client marks the
                // lobby entry as a bot and clears its action sequence numbers.
                if (FunRaceGameController.Instance.ControllingPlayerId == botOwnerId)
                {
                    botPlayer.BotLevel = botlevel;

                    botPlayer.TurnToBot();
                    botPlayer.SetPosition(new Vector2(posX, posY));
                    botPlayer.SetVelocity(new Vector2(velX, velY));

                    FunRaceGameController.Instance.ControllingBotId = botplayerid;
                }
                ChangePlayerToBot(botPlayer.playerID);
                botPlayer.DeleteAllActionSequenceNo();
            });
        });
    }

    /// <summary>
    /// Marks every RoomManager lobby entry with this player ID as a bot.
    /// </summary>
    void ChangePlayerToBot(int playerID)
    {
        for (int i = 0; i < RoomManager.instance.playersInLobby.Count; i++)
        {
            if (RoomManager.instance.playersInLobby[i].GetPlayerID() == playerID)
            {
                RoomManager.instance.playersInLobby[i].SetIsBotPlayer();
            }
        }
    }
}
