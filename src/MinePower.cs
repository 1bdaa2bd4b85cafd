/*
 * Pools mine objects and drops one for a player when the power-up executes. Init seeds the pool
 * with one inactive mine, and an empty pool grows on demand. Dropping a mine activates it, sets
 * its type, owner, id and this power-up on it, and registers it in BasePowerupManager's scene
 * dictionary by PowerupID. Deactivate explodes an active mine and returns it to the pool after the
 * animation time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using FunRaceSounds;

public class MinePower : PowerUp {

	public GameObject MinePrefab;

	private List<GameObject> _minePool;


	public override void Init ()
	{
		InitMinePool ();
	}

	void InitMinePool ()
	{
		_minePool = new List<GameObject> ();
		GenerateMine ();
	}
	
	void GenerateMine ()
	{
		GameObject mineObj = Instantiate (MinePrefab);
		mineObj.SetActive (false);
		_minePool.Add(mineObj);
	}
	
	GameObject GetMineFromPool()
	{
		if(_minePool.Count < 1)
		{
			GenerateMine();
		}
		
		GameObject mine = _minePool[_minePool.Count - 1];
		_minePool.Remove(mine);
		
		return mine;
	}
	
	public void AddMineToPool(GameObject mine)
	{
		mine.SetActive (false);
		_minePool.Add (mine);
	}

	public override void Execute(int ownerID, int powerupID, float reactionTime)
	{
		DropMine (ownerID , powerupID , Vector3.zero);
	}

	public override void Execute(int ownerID, int powerupID , float reactionTime, Vector3 position)
	{
		DropMine (ownerID , powerupID , position);
	}

	void DropMine(int ownerId , int powerupID , Vector3 position)
	{
		GameObject mineObj = GetMineFromPool();
		mineObj.SetActive (true);
		BasePlayer owner = FunRaceGameController.Instance.GetPlayerWithID(ownerId);

		if(Singleton<SocketTCP>.Instance.IsBotGame())
		{
			position = owner.transform.position;
			// In bot games the mine is placed at the owner and gets an id from 100 to 999999,
			// since the integer Range excludes its upper bound.
			powerupID = UnityEngine.Random.Range(100 , 1000000);
		}

		mineObj.transform.position = position;

		PowerUpItem item = mineObj.GetComponent<PowerUpItem> ();
		item.type = PowerUpType.RunMine;
		item.Init ();
		item.OwnerID = ownerId;
		item.PowerupID = powerupID;
		item.OwnerPowerup = this;
		// Adding an id that is already in the dictionary throws, so each live mine needs a
		// distinct PowerupID.
		BasePowerupManager.Instance.PowerupItemsOnSceneDictionary.Add(item.PowerupID , item);
		AudioController.Instance.PlaySound (SoundTypes.mineDrop , position);
	}

	public override void Deactivate (GameObject go)
	{
		if(go.activeSelf)
		{
			StartCoroutine(DeactivateMineWithAnimation(go , 0.5f));
		}
	}
		
	IEnumerator DeactivateMineWithAnimation(GameObject mine , float animationTime)
	{
		mine.GetComponent<Mine>().Explode(animationTime);
		yield return new WaitForSeconds(animationTime);
		_minePool.Add (mine);
	}
}
