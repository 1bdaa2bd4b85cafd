/*
 * A dropped mine that beeps on a loop and can explode. Init enables its collider, starts the beep
 * coroutine and registers the mine with BasePowerupManager. Explode hides the mine, stops the
 * beeping, plays the explosion sound and unregisters it. Deactivate also disables the collider and
 * drops the mine's scene-dictionary entry.
 */
using UnityEngine;
using System.Collections;
using FunRaceSounds;

public class Mine : PowerUpItem
{
	private AudioSource _audioSource;
	private BoxCollider2D _collider;
	private float _animationTime = 0.6f;

	public override void Init ()
	{
		_collider = GetComponent<BoxCollider2D>();
		_collider.enabled = true;
		_audioSource = GetComponent<AudioSource>();
		StartCoroutine ("PlayMineSound");
		BasePowerupManager.Instance.AddPowerup (this);
	}
	
	/// <summary>
	/// Started and stopped by name, because StopCoroutine with a string only halts coroutines
	/// started with one. The sound replays every _animationTime seconds.
	/// </summary>
	IEnumerator PlayMineSound()
	{
		var wait = new WaitForSeconds (_animationTime);

		while(true)
		{
			_audioSource.Play ();
			yield return wait;
			_audioSource.Play ();
			yield return wait;
		}
	}

	public void Explode(float animationTime)
	{
		if(gameObject.activeSelf)
		{
			StartCoroutine (PlayExplodeAnimation (animationTime));
		}
	}

	public void PlayIdleAnimation()
	{
		gameObject.SetActive (true);
	}

	IEnumerator PlayExplodeAnimation (float animationTime)
	{
		gameObject.SetActive (false);
		StopCoroutine (("PlayMineSound"));

		AudioController.Instance.PlaySound (SoundTypes.mineExplode , transform.position);
		BasePowerupManager.Instance.RemovePowerup (this);
		yield return new WaitForSeconds (animationTime);
		PlayIdleAnimation ();
	}

	public override void Deactivate ()
	{
		_collider.enabled = false;
		Explode (0.1f);

		if(BasePowerupManager.Instance.PowerupItemsOnSceneDictionary.ContainsKey(PowerupID))
		{
			BasePowerupManager.Instance.PowerupItemsOnSceneDictionary.Remove(PowerupID);
		}
	}

}
