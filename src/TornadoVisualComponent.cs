using System.Collections;
using UnityEngine;

public class TornadoVisualComponent : PlayerVisualComponent
{
    private ParticleSystem _tornadoEffect;

    public override void Init(BasePlayer player)
	{
		base.Init(player);
        _visualEffectType = VisualEffectType.tornado;
        _tornadoEffect = GetComponent<ParticleSystem>();
	}

	public override void ApplyChanges(VisualComponentArgs componentArgs)
	{
		if (_visualEffectType == componentArgs.type)
		{
            // extraInfo[0] is the duration in seconds as a boxed float; a different type throws.
            float waitTime = (float)componentArgs.extraInfo[0];
            gameObject.SetActive(true);
            // The string overload passes waitTime as the single argument to PlayTornado.
            StartCoroutine("PlayTornado", waitTime);
		}
	}

    IEnumerator PlayTornado(float waitTime)
    {
		PlayEffect();
        yield return new WaitForSeconds(waitTime);
        StopEffect();
    }

	public override void PlayEffect()
	{
        _tornadoEffect.Play();
	}

    public override void StopEffect()
    {
        _tornadoEffect.Stop();
        // Deactivating also ends any running PlayTornado.
        gameObject.SetActive(false);
    }
}
