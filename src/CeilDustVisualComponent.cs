/*
 * Plays the ceiling-dust particle at a world position sent with the visual change, then stops it
 * 0.5 s later through the inherited StopEffect.
 */
using System.Collections;
using UnityEngine;

public class CeilDustVisualComponent : OneShotPlayVisualComponent
{
	protected Vector3 _playingPosition;

	public override void Init(BasePlayer player)
	{
		base.Init(player);
		_visualEffectType = VisualEffectType.ceilDust;
	}

	public override void ApplyChanges(VisualComponentArgs componentArgs)
	{
		if (_visualEffectType == componentArgs.type)
		{
			// extraInfo[0] must be a boxed Vector3, or the unboxing cast throws. A new request
			// moves the particle and restarts the coroutine.
			_playingPosition = (Vector3)componentArgs.extraInfo[0];
			PlayEffect();
		}
	}

	public override void PlayEffect()
	{
		StopCoroutine("PlayOnPosition");
		StartCoroutine("PlayOnPosition");
	}

	private IEnumerator PlayOnPosition()
	{
		_particle.gameObject.SetActive(true);
		_particle.transform.position = _playingPosition;
		_particle.Play();
		yield return new WaitForSeconds(0.5f);
		StopEffect();
	}
}
