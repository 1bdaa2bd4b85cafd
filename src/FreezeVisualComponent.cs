/*
 * Shows a freeze overlay on the player. PlayEffect grows the object from zero scale to 1 for cars,
 * or 0.8 otherwise, over 0.1 s with DOTween, fades its sprite from transparent to 0.8 opacity, and
 * plays whichever explosion particles are assigned. StopEffect only hides the object.
 */
using DG.Tweening;
using UnityEngine;

public class FreezeVisualComponent : PlayerVisualComponent
{
	private SpriteRenderer sprite;

	public ParticleSystem ExplosionParticle;

	public ParticleSystem ExplosionParticle2;

	public bool isCar;

	public override void Init(BasePlayer player)
	{
		base.Init(player);
		_visualEffectType = VisualEffectType.freeze;
		// Init must run before PlayEffect, which fades this renderer.
		sprite = GetComponent<SpriteRenderer>();
	}

	public override void PlayEffect()
	{
		float targetScale;
		if (isCar)
		{
			targetScale = 1f;
		}
		else
		{
			targetScale = 0.8f;
		}
		base.gameObject.SetActive(true);
		base.transform.localScale = Vector3.zero;
		base.transform.DOScale(targetScale, 0.1f);
		SpriteUtility.SetOpacity(sprite, 0f);
		sprite.DOFade(0.8f, 0.1f);
		if (ExplosionParticle != null)
		{
			ExplosionParticle.Play();
		}
		if (ExplosionParticle2 != null)
		{
			ExplosionParticle2.Play();
		}
	}

	public override void StopEffect()
	{
		base.gameObject.SetActive(false);
	}
}
