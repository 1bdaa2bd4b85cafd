/*
 * A dropped unbalancer item that lives for a fixed time, tracks which players it has already hit,
 * and returns itself to its manager's pool. Init runs on every drop: it shows the sprite, hides
 * the spring animation, clears the hit list and starts a 10 s timer. When the timer ends, Explode
 * waits 0.5 s more, then hides the object and pools it. SetManager must be called before that
 * happens, which the pool does when it creates the item.
 */
using System.Collections;
using System.Collections.Generic;
using FunRaceSounds;
using Spine.Unity;
using UnityEngine;

public class VehicleUnBalancer : VehiclePowerUpItem
{
	public GameObject animGameobject;

	[SerializeField]
	private List<int> _effectedPlayerList;

	private float _animationTime = 0.5f;

	private float _unBalancerLifeTime = 10f;

	private VehicleUnBalancerPowerUp _manager;

	private SpriteRenderer _sprite;

	public override void Init()
	{
		_sprite = GetComponent<SpriteRenderer>();
		_sprite.enabled = true;
		animGameobject.SetActive(false);
		_effectedPlayerList = new List<int>();
		StartCoroutine("WaitAndExplode", _unBalancerLifeTime);
	}

	public void Explode(float animationTime)
	{
		StartCoroutine(PlayExplodeAnimation(animationTime));
	}

	private IEnumerator PlayExplodeAnimation(float animationTime)
	{
		yield return new WaitForSeconds(animationTime);
		base.gameObject.SetActive(false);
		_manager.AddUnbalancerToPool(base.gameObject);
	}

	private IEnumerator WaitAndExplode(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		Explode(_animationTime);
	}

	public void PlayAnimation()
	{
		StartCoroutine(ReleaseSpring());
	}

	/// <summary>
	/// Swaps the static sprite for the Spine spring animation, played once; the next Init reverses
	/// this.
	/// </summary>
	public IEnumerator ReleaseSpring()
	{
		_sprite.enabled = false;
		animGameobject.SetActive(true);
		animGameobject.GetComponent<SkeletonAnimation>().AnimationState.SetAnimation(0, "JumperPowerV2", loop: false);
		yield return new WaitForSeconds(0.5f);
	}

	public void AddPlayerToEffectedPlayerList(int playerId)
	{
		if (!_effectedPlayerList.Contains(playerId))
		{
			_effectedPlayerList.Add(playerId);
		}
	}

	/// <summary>
	/// Returns true only when the id is not yet in the list, which is the check Wheel makes before
	/// applying the effect.
	/// </summary>
	public bool IsPlayerEffectedByUnbalancer(int playerID)
	{
		bool result = true;
		if (_effectedPlayerList.Contains(playerID))
		{
			result = false;
		}
		return result;
	}

	public void SetManager(VehicleUnBalancerPowerUp manager)
	{
		_manager = manager;
	}
}
