/*
 * Drives a ParticleSystem parked at the top edge of the camera view, where local y equals
 * orthographicSize. PlayEffect stops any pending Play coroutine and activates the object so a
 * coroutine can start on it, then runs Play, which starts the particles if idle and after the
 * given seconds stops them and hides the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeatherEnvironmentEffect : EnvironmentEffect

{
    private ParticleSystem _particleSystem;

    public override void Init()
    {
        base.Init();
        _particleSystem = GetComponent<ParticleSystem>();

        Setup();
    }

    public override void Setup()
    {
        float cameraHeight = _camera.orthographicSize;

        transform.parent = _camera.transform;
        transform.localPosition = new Vector3(0, cameraHeight, 0.5f);

        gameObject.SetActive(false);
    }

    public override void PlayEffect(float duration)
    {
        StopEffect();

        if (!gameObject.activeSelf)
            gameObject.SetActive(true);

        StartCoroutine("Play", duration);
    }

    IEnumerator Play(float duration)
    {
        // A restart while particles run leaves them running and only resets the timer.
        if (!_particleSystem.isPlaying)
            _particleSystem.Play();

        yield return new WaitForSeconds(duration);

        if(_particleSystem.isPlaying)
        {
            _particleSystem.Stop();
            gameObject.SetActive(false);
        }
    }

    public override void StopEffect()
    {
        StopCoroutine("Play");
    }
}
