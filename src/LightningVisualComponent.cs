/*
 * Shows the lightning-orb particles for a duration sent with the visual change, or stops them
 * early when the change asks for it.
 */
using System.Collections;
using UnityEngine;

public class LightningVisualComponent : PlayerVisualComponent
{
	public override void Init(BasePlayer player)
	{
		base.Init(player);
		_visualEffectType = VisualEffectType.lightningOrb;
		_particle = GetComponent<ParticleSystem>();
	}

	public override void ApplyChanges(VisualComponentArgs componentArgs)
	{
		if (_visualEffectType == componentArgs.type)
		{
			// extraInfo[0] must be a boxed bool. When it is true, extraInfo[1] must be a boxed
			// float duration; any other boxed type fails the unboxing cast.
			bool active = (bool)componentArgs.extraInfo[0];
			if (active)
			{
				_playingTime = (float)componentArgs.extraInfo[1];
				base.gameObject.SetActive(true);
				StopCoroutine("PlayParticleAnim");
				StartCoroutine("PlayParticleAnim");
			}
			else
			{
				StopEffect();
			}
		}
	}

	private IEnumerator PlayParticleAnim()
	{
		PlayEffect();
		yield return new WaitForSeconds(_playingTime);
		StopEffect();
	}

	public override void StopEffect()
	{
		StopCoroutine("PlayParticleAnim");
		_particle.Stop();
		base.gameObject.SetActive(false);
	}
}
