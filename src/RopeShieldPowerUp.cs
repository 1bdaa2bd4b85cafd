/*
 * Execute applies the RopeShield effect to the owning player, found by ID; reactionTime is unused.
 */
using UnityEngine;

public class RopeShieldPowerUp : RopePowerUp {

    public override void Execute(int ownerID, int powerupID, float reactionTime)
    {
        BasePlayer ownerPlayer = FunRaceGameController.Instance.GetPlayerWithID(ownerID);
        ownerPlayer.ApplyPowerUpUsage(PowerUpType.RopeShield, null);
    }
}
