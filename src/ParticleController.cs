/*
 * Base for effect controllers. Run PlayEffect with StartCoroutine to show and play a particle
 * system, wait the given seconds, then stop and hide it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleController : MonoBehaviour
{
    public ParticleData ParticleData;

    public virtual void Init()
    {
    }

    public IEnumerator PlayEffect(ParticleSystem particle, float time)
    {
        particle.gameObject.SetActive(true);
        particle.Play();

        yield return new WaitForSeconds(time);

        particle.Stop();
        particle.gameObject.SetActive(false);
    }
}
