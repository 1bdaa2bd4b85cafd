/*
 * Applies the enlargement effect at once, with no wait: Execute reads the effect time and calls
 * Magnification. Magnification tests the controlling player against explicit conditions and, if
 * they pass, sends a hit, applies the usage and records it in game flow, then handles bots.
 */
using UnityEngine;

public class RopeMagnificationPowerUp : PowerUp {

    public override void Init() {
        SetPowerUp(GetComponent<PowerUp>());
    }

    public override void Execute(int ownerID, int powerupID, float reactionTime) {

        float waitTime = BasePowerupManager.Instance.GetPowerUpEffectTime(PowerUpType.RopeIncreaseSize);
        object[] parameters = new object[2] { ownerID, waitTime };
        Magnification(ownerID, waitTime);
    }

    void Magnification(int ownerID, float waitTime) {
        RopePlayer player = FunRaceGameController.Instance.GetControllingPlayer() as RopePlayer;
        BasePlayer hostPlayer = FunRaceGameController.Instance.GetPlayerWithID(ownerID);

        // Eligibility is spelled out here: the player must be alive, unprotected, not the owner,
        // not at the end point, not frozen and without reborn protection.
        if (player.GetIsAlive() &&
            !player.IsProtected &&
            player.playerID != ownerID &&
            !player.IsReachedEndPoint &&
            !player.IsFreezed &&
            !player.GetHasRebornProtection()) {
            // The hit message names the owner through the looked-up host player's id.
            player.SendHitMessage(PowerUpType.RopeIncreaseSize, hostPlayer.playerID, 0);
            player.ApplyPowerUpUsage(PowerUpType.RopeIncreaseSize);
            GameFlowInfo.Instance.SetNewItemWithTwo(ownerID, player.playerID, PowerUpType.RopeIncreaseSize);
        }

        CheckForBotPlayers(waitTime, ownerID);
    }

    /// <summary>
    /// Bots are tested with IsHittable(ownerID) rather than the explicit list, and unlike the local
    /// path they are not given AddEffectedPowerUp.
    /// </summary>
    void CheckForBotPlayers(float waitTime, int ownerID) {
        for (int i = 0; i < FunRaceGameController.Instance.players.Count; i++) {
            RopePlayer player = FunRaceGameController.Instance.players[i] as RopePlayer;
            if (player.isAIPlayer) {
                if (player.IsHittable(ownerID)) {
                    player.ApplyPowerUpUsage(PowerUpType.RopeIncreaseSize);

                    if (Singleton<SocketTCP>.Instance.roomType == RoomType.RoomTypeFullBot) {
                        GameFlowInfo.Instance.SetNewItemWithTwo(ownerID, player.playerID, PowerUpType.RopeIncreaseSize);
                    }
                    else if (Singleton<SocketTCP>.Instance.roomType == RoomType.RoomTypeOneBot) {
                        player.SendHitMessage(PowerUpType.RopeIncreaseSize, ownerID, 0);
                    }
                }
            }
        }
    }
}
