using System.Collections;
using UnityEngine;
using FunRaceSounds;

public class TeleportVisualComponent : PlayerVisualComponent
{
    public override void Init(BasePlayer player)
	{
		base.Init(player);
        _visualEffectType = VisualEffectType.teleport;
        _particle = GetComponent<ParticleSystem>();
	}

	public override void ApplyChanges(VisualComponentArgs componentArgs)
	{
        if (_visualEffectType == componentArgs.type)
		{
			bool active = (bool)componentArgs.extraInfo[0];

			if (active)
			{
                // Activated before the coroutine starts, since inactive objects cannot run one.
                gameObject.SetActive(true);
				// extraInfo[1] is the duration in seconds, read only when extraInfo[0] is true.
				_playingTime = (float)componentArgs.extraInfo[1];
                StopCoroutine("PlayParticleAnim");
                StartCoroutine("PlayParticleAnim");
			}
			else
			{
				StopEffect();
			}
		}

	}

	public override void PlayEffect()
	{
        gameObject.SetActive(true);
        AudioController.Instance.PlaySound(SoundTypes.teleportActivate,
            playerReference.objectTransform.position);
		_particle.Play();
	}

	IEnumerator PlayParticleAnim()
	{
		PlayEffect();
		yield return new WaitForSeconds(_playingTime);
		StopEffect();
	}

	public override void StopEffect()
	{
        // Cancelling the timer keeps an earlier run from stopping a later one. The deactivate
        // sound plays on every stop, timed or explicit.
        StopCoroutine("PlayParticleAnim");
        AudioController.Instance.PlaySound(SoundTypes.teleportDeactivate,
            playerReference.objectTransform.position);
        _particle.Stop();
		gameObject.SetActive(false);
	}
}
