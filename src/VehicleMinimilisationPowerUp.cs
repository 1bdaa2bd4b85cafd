/*
 * Applies the car minimisation effect to players the owner can hit. Execute starts a coroutine by
 * name with the owner ID and a wait of 2 packed into an object array. The coroutine applies the
 * effect to the local controlling player and reports the hit, then runs a pass over the bots. It
 * finally waits 2 seconds before ending.
 */
using System.Collections;
using UnityEngine;

using Assets.BG_Library.BG.PUP.Scripts.EnvEffect;
using Assets.BG_Library.BG.PUP.Scripts;
public class VehicleMinimilisationPowerUp : PowerUp
{
    public VehicleMinimilisationPowerUp() { }
    public LayerMask AllowedLayer;

    public override void Execute(int ownerID, int powerupID, float reactionTime)
    {
        Minimize(ownerID);
    }

    void Minimize(int id)
    {
        float wait = 2;
        object[] parameters = new object[] { id, wait };
        StartCoroutine("ApplyForce", parameters);
    }

    public override void Init()
    {
        SetPowerUp(GetComponent<PowerUp>());
    }

    IEnumerator ApplyForce(object[] parameters)
    {
        int id = (int)parameters[0];
        // Unboxing as float works because Minimize declares wait as a float before boxing it.
        float wait = (float)parameters[1];
        VehiclePlayer player = FunRaceGameController.Instance.GetControllingPlayer() as VehiclePlayer;
        float tempEngineTorque = player.EngineTorque;
        
        // Looked up by owner ID, and its playerID is what goes into the hit message.
        BasePlayer user = FunRaceGameController.Instance.GetPlayerWithID(id);

        if (player.IsHittable(id))
        {
            if (player.CanSendDataToServer())
            {
                // Hit message code 208 followed by the owner's player ID, both cast to byte.
                object[] param = new object[2] { (byte)208, (byte)(user.playerID) };
                FunRaceServerEventManager.Instance.AddGameMessageEvent(new FR_GameMessageEvent(FR_GameMessageEvent.FR_GAME_MESSAGE_EVENT.SEND_HIT_MESSAGE, player.playerID, param));
            }
            player.ApplyPowerUpUsage(PowerUpType.CarMinimalisation);
            GameFlowInfo.Instance.SetNewItemWithTwo(id, player.playerID, PowerUpType.CarMinimalisation);
        }
        
        CheckForBotPlayers(id);

        yield return new WaitForSeconds(wait);
    }

    /// <summary>
    /// Unlike the freeze, a bot hit is recorded in game flow for both full-bot and one-bot rooms.
    /// Only one-bot rooms also send it to the server, and only when the bot may send data.
    /// </summary>
    private void CheckForBotPlayers(int id)
    {
        for (int i = 0; i < FunRaceGameController.Instance.players.Count; i++)
        {
            VehiclePlayer bot = FunRaceGameController.Instance.players[i] as VehiclePlayer;
            if (bot.isAIPlayer)
            {
                if (bot.IsHittable(id))
                {
                    bot.ApplyPowerUpUsage(PowerUpType.CarMinimalisation);
                    if (Singleton<SocketTCP>.Instance.roomType == RoomType.RoomTypeFullBot)
                    {
                        GameFlowInfo.Instance.SetNewItemWithTwo(id, bot.playerID, PowerUpType.CarMinimalisation);
                    }
                    else if (Singleton<SocketTCP>.Instance.roomType == RoomType.RoomTypeOneBot)
                    {
                        GameFlowInfo.Instance.SetNewItemWithTwo(id, bot.playerID, PowerUpType.CarMinimalisation);

                        if (bot.CanSendDataToServer())
                        {
                            object[] param = new object[2] { (byte)208, (byte)(id) };
                            FunRaceServerEventManager.Instance.AddGameMessageEvent(new FR_GameMessageEvent(FR_GameMessageEvent.FR_GAME_MESSAGE_EVENT.SEND_HIT_MESSAGE, bot.playerID, param));
                        }
                    }
                }
            }
        }
    }
}
