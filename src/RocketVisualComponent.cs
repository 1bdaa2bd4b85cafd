using System.Collections;
using FunRaceSounds;
using UnityEngine;

public class RocketVisualComponent : PlayerVisualComponent
{
    public override void Init(BasePlayer player)
    {
        base.Init(player);
        _visualEffectType = VisualEffectType.rocket;
        _particle = GetComponent<ParticleSystem>();
    }

    public override void ApplyChanges(VisualComponentArgs componentArgs)
    {
        if (_visualEffectType == componentArgs.type)
        {
            // extraInfo[0] is on or off; extraInfo[1], the duration in seconds, is read only when
            // on.
            bool active = (bool)componentArgs.extraInfo[0];

            if (active)
            {
                _playingTime = (float)componentArgs.extraInfo[1];
                PlayEffect();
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
        // The object is activated first because a coroutine cannot start on an inactive object.
        StopCoroutine("Play");
        StartCoroutine("Play");
    }

    IEnumerator Play()
    {
        _particle.Play();
        yield return new WaitForSeconds(_playingTime);
        StopEffect();
    }

    public override void StopEffect()
    {
        _particle.Stop();
        // Deactivating the object also ends its coroutines, so an early stop cancels the timed
        // one.
        gameObject.SetActive(false);
    }
}
