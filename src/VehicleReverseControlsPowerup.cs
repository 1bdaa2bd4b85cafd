/*
 * Vehicle power-up whose Init(int) passes its own PowerUp component to SetPowerUp.
 */
using UnityEngine;

public class VehicleReverseControlsPowerup : VehiclePowerUp
{
    public override void Init(int id)
    {
        SetPowerUp(this.GetComponent<PowerUp>());
    }

    public override void Execute(int ownerID, int powerupID, float reactionTime)
    {
    }


    private void ReverseControls(int ownerId, float effectTime)
    {
    }

    private void CheckForBotPlayers(float effectTime, int ownerId)
    {
    }
}
