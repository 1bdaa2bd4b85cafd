/*
 * Freezes the players that the user's power-up can hit, after a reaction delay. Execute starts a
 * coroutine that plays the environment effect for twice the freeze time and shows a tornado to
 * every hittable player. It then waits the RunFreeze reaction threshold from BasePowerupManager.
 * If the controlling player is still hittable, the freeze is applied, reported and recorded. AI
 * players are handled last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FreezePower : PowerUp
{
	public override void Init ()
	{
		SetPowerUp (GetComponent<PowerUp> ());
	}

	public override void Execute (int ownerID, int powerupID, float reactionTime)
	{
		object[] parameterArray =  new object[]{ownerID , powerupID};
		// The coroutine is started by name, which allows only one argument, so the owner and
		// powerup ids are packed in that order for StopOtherPlayers to unpack.
		StartCoroutine ("StopOtherPlayers" , parameterArray);
	}

	public override void Deactivate () { }

	IEnumerator StopOtherPlayers (object[] parameters)
	{
		int id = (int)parameters[0];
		int powerUpID = (int)parameters[1];
		float freezeTime = BasePowerupManager.Instance.GetPowerUpEffectTime(PowerUpType.RunFreeze);
		float reactionTime = BasePowerupManager.Instance.GetReactionThreshold (PowerUpType.RunFreeze);
		WaitForSeconds waitTime = new WaitForSeconds (reactionTime);

		EnvironmentEffectManager.Instance.PlayEffect (PowerUpType.RunFreeze , freezeTime * 2f);

		Player player = FunRaceGameController.Instance.GetControllingPlayer () as Player;
		BasePlayer user = FunRaceGameController.Instance.GetPlayerWithID (id);
		SendVisualEffectToEffectedPlayers (id);

		if (player.IsHittable (id)) {
			player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.tornado,new object[]{reactionTime}));
		}

		yield return waitTime;

		// Hittability is checked again after the wait, so the freeze lands only if it still holds
		// at that moment.
		if (player.IsHittable (id)) {
			player.ApplyPowerUpUsage (PowerUpType.RunFreeze, null);
			player.SendHitMessage (PowerUpType.RunFreeze, id, powerUpID);
			player.AddEffectedPowerUp (this);
			GameFlowInfo.Instance.SetNewItemWithTwo(id , player.playerID , PowerUpType.RunFreeze);
		}

		CheckForBotPlayers (id , powerUpID);
	
	}

	/// <summary>
	/// AI players hittable by the user are frozen too. A full-bot room records the hit in
	/// GameFlowInfo, a one-bot room sends a hit message, and other room types only apply the
	/// effect.
	/// </summary>
	void CheckForBotPlayers (int id , int powerUpId)
	{
		for(int i = 0 ; i < FunRaceGameController.Instance.players.Count ; i++)
		{
			Player player = FunRaceGameController.Instance.players[i] as Player;
			
			if(player.isAIPlayer && player.IsHittable(id))
			{
				player.ApplyPowerUpUsage(PowerUpType.RunFreeze , null);
				player.AddEffectedPowerUp(this);	

				if(Singleton<SocketTCP>.Instance.roomType == RoomType.RoomTypeFullBot)
				{
					GameFlowInfo.Instance.SetNewItemWithTwo(id , player.playerID , PowerUpType.RunFreeze);
				}
				
				else if(Singleton<SocketTCP>.Instance.roomType == RoomType.RoomTypeOneBot)
				{
					player.SendHitMessage(PowerUpType.RunFreeze , id , powerUpId);
				}
			}
		}
	}

	void SendVisualEffectToEffectedPlayers (int id)
	{
		List<BasePlayer> players  = FunRaceGameController.Instance.players;
		float waitTime = BasePowerupManager.Instance.GetReactionThreshold (PowerUpType.RunFreeze);

		for(int i = 0 ; i < players.Count ; i++)
		{
			if(players[i].IsHittable(id))
			{
				players[i].visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.tornado,new object[]{waitTime}));
			}
		}
	}
}
