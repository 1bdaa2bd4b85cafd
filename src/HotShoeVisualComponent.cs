/*
 * Plays the hot-shoes particle for 0.5 s each time a matching visual change arrives, then stops it
 * and hides the object.
 */
using System.Collections;
using UnityEngine;

public class HotShoeVisualComponent : PlayerVisualComponent
{
	public override void Init(BasePlayer player)
	{
		base.Init(player);
		_particle = GetComponent<ParticleSystem>();
		_visualEffectType = VisualEffectType.hotShoes;
		_playingTime = 0.5f;
	}

	public override void ApplyChanges(VisualComponentArgs componentArgs)
	{
		if (_visualEffectType == componentArgs.type)
		{
			// The object is activated before the coroutine starts, because a coroutine cannot
			// start on an inactive object. Restarting the coroutine lets a new trigger reset the
			// 0.5 s.
			base.gameObject.SetActive(true);
			StopCoroutine("Play");
			StartCoroutine("Play");
		}
	}

	private IEnumerator Play()
	{
		PlayEffect();
		yield return new WaitForSeconds(_playingTime);
		StopEffect();
	}

	public override void PlayEffect()
	{
		_particle.Play();
	}

	public override void StopEffect()
	{
		_particle.Stop();
		base.gameObject.SetActive(false);
	}
}
