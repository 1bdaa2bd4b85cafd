/*
 * Pulls players toward the user once a reaction delay has passed. Execute stores the magnet effect
 * time and starts a coroutine that plays the effect for the given reaction time and waits that
 * long. If the controlling player is hittable and in range, the magnet is applied with the user's
 * id and the hit is reported with powerup id 0. AI players other than the user that are in range
 * are handled next, and the room type decides how their hit is reported.
 */
using UnityEngine;
using System.Collections;

public class MagnetPower : PowerUp
{
	private float _magnetTime;
	private const float _impactDistance = 5;

	public override void Execute(int ownerID , int powerupID , float reactionTime)
	{
		_magnetTime = BasePowerupManager.Instance.GetPowerUpEffectTime(PowerUpType.RunMagnet);
		AddMagnetForceToPlayers (ownerID , reactionTime);
	}

	void AddMagnetForceToPlayers (int id , float reactionTime)
	{
		object[] parameterArray = new object[]{id , reactionTime};
		StartCoroutine ("ApplyMagnetForceToPlayers" , parameterArray);
	}

	public override void Init ()
	{
		SetPowerUp (GetComponent<PowerUp> ());
	}

	public override void Deactivate () {}

	IEnumerator ApplyMagnetForceToPlayers (object[] valueArray) 
	{
		int id = (int)valueArray [0];
		float reactionTime = (float)valueArray[1];
		
		EnvironmentEffectManager.Instance.PlayEffect (PowerUpType.RunMagnet , reactionTime);
		
		yield return new WaitForSeconds (reactionTime);

		Player player = FunRaceGameController.Instance.GetControllingPlayer () as Player;
		Player powerUpUser = FunRaceGameController.Instance.GetPlayerWithID (id) as Player;

		if (player.IsHittable (id) && IsInRange(powerUpUser , player)) {
			object[] parameterArray = { id };
			player.ApplyPowerUpUsage (PowerUpType.RunMagnet, parameterArray);
			player.SendHitMessage (PowerUpType.RunMagnet, id, 0);		
			player.AddEffectedPowerUp(this);
			GameFlowInfo.Instance.SetNewItemWithTwo(id , player.playerID , PowerUpType.RunMagnet);
		}

		CheckForBotPlayers(id);
	}

	void CheckForBotPlayers (int id)
	{
		Player user = FunRaceGameController.Instance.GetPlayerWithID(id) as Player;
		
		for(int i = 0 ; i < FunRaceGameController.Instance.players.Count ; i++)
		{
			Player player = FunRaceGameController.Instance.players[i] as Player;
			object[] parameterArray = { id };
			
			// Bots skip the IsHittable check used for the controlling player; only their identity
			// and range filter them.
			if(player.isAIPlayer && player.playerID != id && IsInRange(user , player))
			{
				player.ApplyPowerUpUsage(PowerUpType.RunMagnet , parameterArray);
				player.AddEffectedPowerUp(GetPowerUp ());	

				if(Singleton<SocketTCP>.Instance.roomType == RoomType.RoomTypeFullBot)
				{
					GameFlowInfo.Instance.SetNewItemWithTwo(id , player.playerID , PowerUpType.RunMagnet);
				}
				
				else if(Singleton<SocketTCP>.Instance.roomType == RoomType.RoomTypeOneBot)
				{
					player.SendHitMessage(PowerUpType.RunMagnet , id , 0);
				}
			}
		}
	}

	/// <summary>
	/// Range is limited only when the user's Rank is below the target's, and then the x gap must
	/// reach _impactDistance. Ranks 1 and 3 with a gap of 2 give false, while any other rank pair
	/// gives true.
	/// </summary>
	bool IsInRange (Player user , Player target)
	{
		bool result = true;
		//Check Distance
		if (user.Rank < target.Rank) {
			// For example, a gap of 5 is in range and 4.9 is not.
			float distanceX = Mathf.Abs (user.objectTransform.position.x - target.objectTransform.position.x);
			if (distanceX >= _impactDistance) {
				result = true;
			} else {
				result = false;
			}
		}
		return result;
	}
}
