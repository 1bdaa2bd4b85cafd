/*
 * Keeps a pool of inactive Bazooka objects and launches one beside its owner each time the
 * power-up executes. Init reads the game type from the SocketTCP singleton and seeds the pool with
 * one bazooka, so it must run before Execute. Execute takes a bazooka from the pool and activates
 * it. It then sets the owner and this power-up on it, places it, and hands it to
 * PowerUpEventManager as a moveable item. Deactivate puts it back in the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class BazookaPowerUp : PowerUp
{

	public GameObject BazookaPrefab;

	private List<Bazooka> _bazookaPool; 

	private GameType gameType;

	public override void Init ()
	{
		base.Init ();
		gameType = Singleton<SocketTCP>.Instance.gameType;
		InitBazookaPool ();
	}

	void InitBazookaPool ()
	{
		_bazookaPool = new List<Bazooka> ();
		StartBazookaPool (1);
	}

	void StartBazookaPool (int count)
	{
		for(int i = 0 ; i < count ; i++)
		{
			GenerateBazooka ();
		}
	}

	void GenerateBazooka ()
	{
		Bazooka bazooka = Instantiate (BazookaPrefab).GetComponent<Bazooka> ();
		bazooka.Init();
		bazooka.gameObject.SetActive(false);
		_bazookaPool.Add(bazooka);
	}

	Bazooka GetBazookaFromPool()
	{
		// An empty pool grows by one first, so the take below always finds an item.
		if(_bazookaPool.Count < 1)
		{
			GenerateBazooka();
		}
		
		Bazooka bazooka = _bazookaPool[_bazookaPool.Count - 1];
		_bazookaPool.Remove(bazooka);
		
		return bazooka;
	}

	public void AddBazookaToPool(Bazooka bazooka)
	{
		bazooka.gameObject.SetActive (false);
		_bazookaPool.Add (bazooka);
	}

	public override void Execute(int ownerID , int powerupID , float reactionTime)
	{
		SendBazooka (ownerID);
	}

	void SendBazooka(int ownerID)
	{
		Bazooka bazookaGo = GetBazookaFromPool ();
		bazookaGo.gameObject.SetActive (true);
		BasePlayer user = FunRaceGameController.Instance.GetPlayerWithID(ownerID);
		bazookaGo.OwnerID = ownerID;
		bazookaGo.OwnerPowerup = this;
		bazookaGo.SetPosition(CalculateBazookaPosition(user.objectTransform.position , new Vector2(user.colliderWidth , user.colliderHeight)));
		PowerUpEventManager.Instance.AddMoveAblePowerUpItem(bazookaGo);
	}

	/// <summary>
	/// Run places it 0.5 past the owner's collider width, so x 2 with width 1 gives 3.5. Rope also
	/// lowers y by half the height, and Car uses a fixed 4.5 offset.
	/// </summary>
	Vector2 CalculateBazookaPosition (Vector3 ownerPosition , Vector2 ownerSize)
	{
		switch(gameType)
		{
		case GameType.Run:
			return new Vector2(ownerPosition.x + ownerSize.x + 0.5f , ownerPosition.y);
		case GameType.Rope:
			return new Vector2(ownerPosition.x + ownerSize.x + 0.5f , ownerPosition.y - ownerSize.y / 2);
		case GameType.Car:
			return new Vector2(ownerPosition.x  + 4.5f , ownerPosition.y);
		}

		return Vector2.zero;
	}

	public override void Deactivate(GameObject go)
	{
		Bazooka bazooka = go.GetComponent<Bazooka>();
		AddBazookaToPool(bazooka);
	}
}
