/*
 * Freezes the car players that the powerup owner can hit. Execute starts a coroutine that plays
 * the freeze environment effect, shows a tornado warning on every hittable player, and waits the
 * reaction threshold read from BasePowerupManager. It then applies the freeze to the local
 * controlling player if that player is still hittable, reporting the hit to the server and to game
 * flow. Bots are handled afterwards in a separate pass, and how their hits are reported depends on
 * the room type.
 */
using System.Collections;
using UnityEngine;

using Assets.BG_Library.BG.PUP.Scripts.EnvEffect;
using Assets.BG_Library.BG.PUP.Scripts;
public class VehicleFreezePowerUp : PowerUp
{
    public VehicleFreezePowerUp() { }
    public override void Init()
    {
        SetPowerUp(GetComponent<PowerUp>());
    }

    public override void Execute(int ownerID, int powerupID, float reactionTime)
    {
        // The coroutine is started by name, which allows only a single argument, so the owner and
        // item IDs travel together in an object array. The reactionTime argument is not read; the
        // delay comes from the manager instead.
        object[] parameters = new object[2] { ownerID, powerupID };
        StartCoroutine("StopOtherPlayers", parameters);
    }

    IEnumerator StopOtherPlayers(object[] parameters)
    {
        int id = (int)parameters[0];
        int powerUpId = (int)parameters[1];
        var wait = BasePowerupManager.Instance.GetPowerUpEffectTime(PowerUpType.CarFreeze);
        var reactionTime = BasePowerupManager.Instance.GetReactionThreshold(PowerUpType.CarFreeze);
        // The environment effect covers both warning and freeze, e.g. a threshold of 1 and an
        // effect time of 3 give a duration of 4.
        EnvironmentEffectManager.Instance.PlayEffect(PowerUpType.CarFreeze, (wait + reactionTime));
        VehiclePlayer player = FunRaceGameController.Instance.GetControllingPlayer() as VehiclePlayer;
        SendVisualEffectToEffectedPlayers(id);
        if (player.IsHittable(id))
        {
            player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.tornado, new object[] { reactionTime }));
        }

        yield return new WaitForSeconds(reactionTime);

        // Hittability is checked again after the wait, so a player who became unhittable during
        // the warning escapes the freeze.
        if (player.IsHittable(id))
        {
            player.ApplyPowerUpUsage(PowerUpType.CarFreeze);
            if (player.CanSendDataToServer())
            {
                // Hit message code 203 followed by the owner ID, both cast to byte.
                object[] param = new object[2] { (byte)203, (byte)id };
                FunRaceServerEventManager.Instance.AddGameMessageEvent(new FR_GameMessageEvent(FR_GameMessageEvent.FR_GAME_MESSAGE_EVENT.SEND_HIT_MESSAGE, player.playerID, param));
            }
            player.AddEffectedPowerUp(this);
            GameFlowInfo.Instance.SetNewItemWithTwo(id, player.playerID, PowerUpType.CarFreeze);
        }
            
        CheckForBotPlayers(id, powerUpId);
    }

    private void CheckForBotPlayers(int id, int powerUpId)
    {
        // Assumes every player is a VehiclePlayer. Full-bot rooms only record the hit locally, and
        // one-bot rooms send it to the server when the bot may send data. Other room types apply
        // the freeze without reporting it.
        for (int i = 0; i < FunRaceGameController.Instance.players.Count; i++)
        {
            VehiclePlayer bot = FunRaceGameController.Instance.players[i] as VehiclePlayer;
            if (bot.isAIPlayer)
            {
                if (bot.IsHittable(id))
                {
                    bot.ApplyPowerUpUsage(PowerUpType.CarFreeze);
                    bot.AddEffectedPowerUp(this);
                    if (Singleton<SocketTCP>.Instance.roomType == RoomType.RoomTypeFullBot)
                    {
                        GameFlowInfo.Instance.SetNewItemWithTwo(id, bot.playerID, PowerUpType.CarFreeze);
                    }
                    else if (Singleton<SocketTCP>.Instance.roomType == RoomType.RoomTypeOneBot && bot.CanSendDataToServer())
                    {
                        object[] param = new object[2] { (byte)203, (byte)id };                       
                        FunRaceServerEventManager.Instance.AddGameMessageEvent(new FR_GameMessageEvent(FR_GameMessageEvent.FR_GAME_MESSAGE_EVENT.SEND_HIT_MESSAGE, bot.playerID, param));
                    }
                }
            }
        }
    }

    private void SendVisualEffectToEffectedPlayers(int id)
    {
        var players = FunRaceGameController.Instance.players;
        var duration = BasePowerupManager.Instance.GetReactionThreshold(PowerUpType.CarFreeze);
        for (int i = 0; i < players.Count; i++)
        {
            if(players[i].IsHittable(id))
            {
                players[i].visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.tornado, new object[] { duration }));
            }
        }
    }
}
