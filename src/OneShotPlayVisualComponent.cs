using System.Collections;
using UnityEngine;

public class OneShotPlayVisualComponent : PlayerVisualComponent
{
    public GameObject EffectPrefab;

    public override void Init(BasePlayer player)
    {
        base.Init(player);
        // The effect becomes a separate root object, so it stays where it was played instead of
        // following this transform.
        _particle = Instantiate(EffectPrefab).GetComponent<ParticleSystem>();
        _particle.gameObject.SetActive(false);
    }

    public override void ApplyChanges(VisualComponentArgs componentArgs)
    {
        if (_visualEffectType == componentArgs.type)
            PlayEffect();
    }

    public override void PlayEffect()
    {
        // Restarting cancels a pending one-second stop, so a quick replay is not cut short by the
        // earlier timer.
        StopCoroutine("Play");
        StartCoroutine("Play");
    }

    IEnumerator Play()
    {
        _particle.gameObject.SetActive(true);
        _particle.transform.position = transform.position;
        _particle.Play();
        yield return new WaitForSeconds(1f);
        StopEffect();
    }

    public override void StopEffect()
    {
        _particle.Stop();
        _particle.gameObject.SetActive(false);
    }
}
