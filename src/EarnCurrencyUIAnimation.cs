/*
 * Plays a burst of pooled currency particles toward Target, launching them one after another so
 * the launches spread across the base animation time. Setup must run first, because it sets the
 * time in the base class and fills the pool of ten particles that both coroutines index into.
 */
using System.Collections;
using UnityEngine;

public class EarnCurrencyUIAnimation : UIAnimation
{
    [HideInInspector]
    public float _animationTimeToReference;
    public GameObject CurrencyPrefab;
    [HideInInspector]
    public AnimationParticle[] _currencyParticles;

    public override void Setup()
    {
        base.Setup();
        StartPool(10);
    }

    void StartPool(int poolSize)
    {
        _currencyParticles = new AnimationParticle[poolSize];
        for (int i = 0; i < poolSize; i++)
        {
            AnimationParticle curAnim = Instantiate(CurrencyPrefab).GetComponent<AnimationParticle>();
            curAnim.transform.SetParent(this.transform);
            curAnim.Setup(new Vector2(0,0));

            _currencyParticles[i] = curAnim;
        }
    }

    public override void StartAnimation()
    {
        // The coroutine is started by name, so the name-based stop can halt a run already in
        // progress before restarting.
        StopCoroutine("PlayParticleAnimation");
        StartCoroutine("PlayParticleAnimation");
        
    }

    public override void StartAnimationWithParams(int particleCount)
    {
        StopCoroutine(PlayParticleAnimationWithParams(particleCount));
        StartCoroutine(PlayParticleAnimationWithParams(particleCount));
    }

    IEnumerator PlayParticleAnimation()
    {
        // With the base time of 0.5 and ten particles, a new particle launches every 0.05 seconds.
        float steps = _animationTime / _currencyParticles.Length;
        WaitForSeconds wait = new WaitForSeconds(steps);
        for (int i = 0; i < _currencyParticles.Length; i++)
        {
            _currencyParticles[i].Move(Target.position, _animationTime);
            yield return wait;
        }      
    }

    IEnumerator PlayParticleAnimationWithParams(int particleCount)
    {
        int ParticleCount = particleCount;
        // Requests above the pool size are capped, so 25 becomes 10. Each particle still flies for
        // the full animation time.
        if (ParticleCount > _currencyParticles.Length)
        {
            ParticleCount = _currencyParticles.Length;
        }

        float steps = _animationTime / ParticleCount;
        _animationTimeToReference = steps * ParticleCount;
        WaitForSeconds wait = new WaitForSeconds(steps);
        for (int i = 0; i < ParticleCount; i++)
        {            
            _currencyParticles[i].Move(Target.position, _animationTime);
            yield return wait;
        }      
    }
}
