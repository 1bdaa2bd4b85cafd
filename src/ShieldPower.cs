/*
 * Using the shield applies RunShield usage to the owning player, with no extra data.
 */
using UnityEngine;

public class ShieldPower : PowerUp
{
    public ShieldPower()
    {

    }

    public override void Execute(int ownerID, int powerupID, float reactionTime)
    {
        BasePlayer player = FunRaceGameController.Instance.GetPlayerWithID(ownerID);
        player.ApplyPowerUpUsage(PowerUpType.RunShield, null);
    }
}
