using FunRaceSounds;
using UnityEngine;

/// <summary>
/// Applies the speed boost straight to the owner; the reaction time is not used.
/// </summary>
public class SpeederPower : PowerUp
{
	public override void Execute(int ownerID, int powerupID, float reactionTime)
	{
        // to execute when no other powerup is in effect
       BasePlayer player = FunRaceGameController.Instance.GetPlayerWithID(ownerID);
       player.ApplyPowerUpUsage(PowerUpType.RunSpeeder);
    }
}
