/*
 * Drops a pooled unbalancer item onto the terrain beneath the player who fires the power-up. Init
 * must run first. It builds the pool with one inactive instance, each wired back to this manager,
 * and caches the Terrain layer mask, which matches the layer VehicleTerrainBuilder gives terrain
 * pieces. Items leave the pool on Execute and come back either through their own timed explosion
 * or through Deactivate.
 */
using System.Collections;
using System.Collections.Generic;
using FunRaceSounds;
using UnityEngine;

public class VehicleUnBalancerPowerUp : VehiclePowerUp
{
	public GameObject UnBalancerPrefab;

	private List<GameObject> _unBalancerPool;

	private int lmForGround;

	public override void Init()
	{
		InitUnBalancerPool();
		lmForGround = LayerMask.GetMask("Terrain");
	}

	private void InitUnBalancerPool()
	{
		_unBalancerPool = new List<GameObject>();
		GenerateUnBalancer();
	}

	private void GenerateUnBalancer()
	{
		GameObject unBalancer = Object.Instantiate(UnBalancerPrefab);
		unBalancer.SetActive(false);
		unBalancer.GetComponent<VehicleUnBalancer>().SetManager(this);
		_unBalancerPool.Add(unBalancer);
	}

	/// <summary>
	/// Takes the last entry and creates a new one when the pool is empty, so the pool grows only on
	/// demand.
	/// </summary>
	private GameObject GetUnBalancerFromPool()
	{
		if (_unBalancerPool.Count < 1)
		{
			GenerateUnBalancer();
		}
		GameObject unBalancer = _unBalancerPool[_unBalancerPool.Count - 1];
		_unBalancerPool.Remove(unBalancer);
		return unBalancer;
	}

	/// <summary>
	/// Deactivates the object before pooling it. AddUnbalancerToPool below only adds, for callers
	/// that have already hidden the object.
	/// </summary>
	public void AddUnBalancerToPool(GameObject unBalancer)
	{
		unBalancer.SetActive(false);
		_unBalancerPool.Add(unBalancer);
	}

	public override void Execute(int ownerID, int powerUpID, float reactionTime)
	{
		DropUnBalancer(ownerID, powerUpID);
	}

	private void DropUnBalancer(int ownerID, int powerUpId)
	{
		GameObject unBalancerFromPool = GetUnBalancerFromPool();
		unBalancerFromPool.SetActive(true);
		Vector3 position = FunRaceGameController.Instance.GetPlayerWithID(ownerID).transform.position;
		// Casts up to 100 units straight down against terrain. With no hit, the item stays at the
		// owner's position.
		RaycastHit2D raycastHit2D = Physics2D.Raycast(position, Vector2.down, 100f, lmForGround);
		if (raycastHit2D.collider != null)
		{
			position = raycastHit2D.point;
		}
		Vector2 vector = position;
		// Sits 0.25 units below the ground point. The Init call on the item restarts its lifetime
		// and clears its affected-player list.
		unBalancerFromPool.transform.position = vector - new Vector2(0f, 0.25f);
		unBalancerFromPool.GetComponent<VehiclePowerUpItem>().OwnerID = ownerID;
		unBalancerFromPool.GetComponent<VehiclePowerUpItem>().PowerupID = powerUpId;
		unBalancerFromPool.GetComponent<VehiclePowerUpItem>().Init();
		AudioController.Instance.PlaySound(SoundTypes.unbalancerDrop, base.transform.position);
	}

	public override void Deactivate(GameObject go)
	{
		StartCoroutine(DeactivateMineWithAnimation(go, 0.5f));
	}

	/// <summary>
	/// Returns the item to the pool after 0.1 s.
	/// </summary>
	private IEnumerator DeactivateMineWithAnimation(GameObject unBalancer, float animationTime)
	{
		yield return new WaitForSeconds(0.1f);
		AddUnBalancerToPool(unBalancer);
	}

	public void AddUnbalancerToPool(GameObject go)
	{
		_unBalancerPool.Add(go);
	}
}
