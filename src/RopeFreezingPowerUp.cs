/*
 * Freeze effect. Execute passes the owner and power-up ids to a coroutine that reads the effect
 * and reaction times from the manager and plays the environment effect for both combined. It then
 * sends a tornado visual to hittable players, waits for the reaction time, and hits the
 * controlling player if they are still hittable. Bots are handled afterwards according to room
 * type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RopeFreezingPowerUp : PowerUp {

    public override void Init() {
        SetPowerUp(GetComponent<PowerUp>());
    }

    public override void Execute(int ownerID, int powerupID, float reactionTime) {
        // Both ids are boxed into the array, and the coroutine unboxes them as int.
        StartCoroutine("StopOtherPlayers", new object[] { ownerID, powerupID });
    }

    IEnumerator StopOtherPlayers(object[] parameters) {
        int id = (int)parameters[0];
        int powerUpId = (int)parameters[1];
        float wait = BasePowerupManager.Instance.GetPowerUpEffectTime(PowerUpType.RopeFreeze);
        float reactionTime = BasePowerupManager.Instance.GetReactionThreshold(PowerUpType.RopeFreeze);
        // With a reaction time of 1 and an effect time of 3, the environment effect runs for 4
        // seconds.
        EnvironmentEffectManager.Instance.PlayEffect(PowerUpType.RopeFreeze, reactionTime + wait);

        RopePlayer player = FunRaceGameController.Instance.GetControllingPlayer() as RopePlayer;
        SendVisualEffectToEffectedPlayers(id);

        if (player.IsHittable(id)) {
            player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.tornado, new object[] { reactionTime }));
        }

        yield return new WaitForSeconds(reactionTime);

        // Hittability is checked again after the reaction window, so a player who stopped being
        // hittable during it does not take the hit.
        if (player.IsHittable(id)) {
            player.ApplyPowerUpUsage(PowerUpType.RopeFreeze);
            player.SendHitMessage(PowerUpType.RopeFreeze, id, powerUpId);

            player.AddEffectedPowerUp(this);
            GameFlowInfo.Instance.SetNewItemWithTwo(id, player.playerID, PowerUpType.RopeFreeze);
        }

        CheckForBotPlayers(id, powerUpId);
    }

    void CheckForBotPlayers(int id, int powerUpId) {
        for (int i = 0; i < FunRaceGameController.Instance.players.Count; i++) {
            RopePlayer player = FunRaceGameController.Instance.players[i] as RopePlayer;
            if (player.isAIPlayer) {
                if (player.IsHittable(id)) {
                    player.ApplyPowerUpUsage(PowerUpType.RopeFreeze);
                    player.AddEffectedPowerUp(this);

                    // Full-bot rooms record the hit in game flow, and one-bot rooms send a hit
                    // message; other room types only apply it locally.
                    if (Singleton<SocketTCP>.Instance.roomType == RoomType.RoomTypeFullBot) {
                        GameFlowInfo.Instance.SetNewItemWithTwo(id, player.playerID, PowerUpType.RopeFreeze);
                    }
                    else if (Singleton<SocketTCP>.Instance.roomType == RoomType.RoomTypeOneBot) {
                        player.SendHitMessage(PowerUpType.RopeFreeze, id, powerUpId);
                    }
                }
            }
        }
    }

    void SendVisualEffectToEffectedPlayers(int id) {
        List<BasePlayer> players = FunRaceGameController.Instance.players;
        // The tornado visual receives the reaction threshold as its parameter.
        float reactionTime = BasePowerupManager.Instance.GetReactionThreshold(PowerUpType.RopeFreeze);

        for (int i=0; i<players.Count; i++) {
            // Every player the owner can hit gets the visual, whether human or AI.
            if (players[i].IsHittable(id)) {
                players[i].visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.tornado, new object[] { reactionTime }));
            }
        }
    }

    public override void Deactivate() {
    }
}
