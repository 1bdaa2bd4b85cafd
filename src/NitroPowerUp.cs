/*
 * Applies the car nitro effect straight to the player who used it, with no delay or target.
 */
using UnityEngine;

public class NitroPowerUp : PowerUp 
{
	public override void Execute (int ownerID, int powerupID, float reactionTime)
	{
		BasePlayer player = FunRaceGameController.Instance.GetPlayerWithID(ownerID);
		player.ApplyPowerUpUsage(PowerUpType.CarNitro , null);
	}

	public override void Init ()
	{
		SetPowerUp (this);
	}
}
