/*
 * Execute applies the RopeSpeeder effect to the owning player, found by ID; reactionTime is
 * unused.
 */
using UnityEngine;

public class RopeSpeederPower : PowerUp {
    public override void Execute(int ownerID, int powerupID, float reactionTime)
    {
        BasePlayer ropePlayer = FunRaceGameController.Instance.GetPlayerWithID(ownerID);
        ropePlayer.ApplyPowerUpUsage(PowerUpType.RopeSpeeder, null);
    }
}
