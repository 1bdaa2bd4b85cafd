/*
 * Applies a shield to the car of the player who used it.
 */
using UnityEngine;

public class VehicleShieldPowerUp : VehiclePowerUp
{
    public override void Execute(int ownerID, int powerupID, float reactionTime)
    {
        // The "target" here is the owner itself. ApplyPowerUpUsage receives CarShield and null.
        BasePlayer targetPlayer = FunRaceGameController.Instance.GetPlayerWithID(ownerID);
        targetPlayer.ApplyPowerUpUsage(PowerUpType.CarShield, null);
    }
}
