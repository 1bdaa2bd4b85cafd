/*
 * Strikes the players hit by the user's lightning after a reaction delay. Execute starts a
 * coroutine that plays the environment effect for the effect time plus the reaction threshold, so
 * 3 and 1 give 4 seconds. It waits the threshold, then applies and reports the hit on the
 * controlling player if that player is still hittable. AI players are handled the same way, and
 * the room type decides whether the hit is recorded locally or sent as a message.
 */
using UnityEngine;
using System.Collections;

public class LightningPower : PowerUp
{
	public override void Init ()
	{
		SetPowerUp (GetComponent<PowerUp> ());
	}

	public override void Execute (int ownerID, int powerupID, float reactionTime)
	{
		object[] parameterArray =  new object[]{ownerID , powerupID};
		// The ids are packed in an array because a coroutine started by name takes one argument.
		StartCoroutine ("StopOtherPlayers" , parameterArray);
	}

	IEnumerator StopOtherPlayers(object[] parameters)
	{
		int id = (int)parameters [0];
		int powerUpId = (int)parameters [1];
		float wait = BasePowerupManager.Instance.GetPowerUpEffectTime (PowerUpType.RunLightning);
		float reactionTime = BasePowerupManager.Instance.GetReactionThreshold (PowerUpType.RunLightning);
		EnvironmentEffectManager.Instance.PlayEffect (PowerUpType.RunLightning , wait + reactionTime);

		Player player = FunRaceGameController.Instance.GetControllingPlayer () as Player;

		yield return new WaitForSeconds(reactionTime);

		if(player.IsHittable(id))
		{
			player.ApplyPowerUpUsage(PowerUpType.RunLightning , null);
			player.SendHitMessage (PowerUpType.RunLightning , id , powerUpId);
			player.AddEffectedPowerUp(this);
			GameFlowInfo.Instance.SetNewItemWithTwo(id , player.playerID , PowerUpType.RunLightning);
		}

		CheckForBotPlayers (id , powerUpId);
	}

	void CheckForBotPlayers (int id , int powerUpId)
	{
		for(int i = 0 ; i < FunRaceGameController.Instance.players.Count ; i++)
		{
			Player player = FunRaceGameController.Instance.players[i] as Player;

			if(player.isAIPlayer && player.IsHittable(id))
			{
				player.ApplyPowerUpUsage(PowerUpType.RunLightning , null);
				player.AddEffectedPowerUp(this);	

				if(Singleton<SocketTCP>.Instance.roomType == RoomType.RoomTypeFullBot)
				{
					GameFlowInfo.Instance.SetNewItemWithTwo(id , player.playerID , PowerUpType.RunLightning);
				}
				
				else if(Singleton<SocketTCP>.Instance.roomType == RoomType.RoomTypeOneBot)
				{
					player.SendHitMessage(PowerUpType.RunLightning , id , powerUpId);
				}
			}
		}
	}
}
