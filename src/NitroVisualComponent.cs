using System.Collections;
using UnityEngine;

public class NitroVisualComponent : PlayerVisualComponent
{
    public override void Init(BasePlayer player)
    {
        base.Init(player);
		_particle = GetComponent<ParticleSystem>();
        _visualEffectType = VisualEffectType.nitro;
        _playingTime = 0.5f;
	}

	public override void ApplyChanges(VisualComponentArgs componentArgs)
	{
		if (_visualEffectType == componentArgs.type)
		{
            gameObject.SetActive(true);
            // Restarting by name cancels a run still in progress, so a repeated nitro starts the
            // full 0.7 s emission plus 0.3 s fade again.
            StopCoroutine("PlayParticleEffect");
            StartCoroutine("PlayParticleEffect");
        }
	}

    IEnumerator PlayParticleEffect()
	{
        PlayEffect();
        yield return new WaitForSeconds(0.7f);
        // Emission stops first and the object stays active 0.3 s more, so the particles already
        // emitted can fade before it is hidden.
        _particle.Stop();
        yield return new WaitForSeconds(0.3f);
        gameObject.SetActive(false);
	}
}
