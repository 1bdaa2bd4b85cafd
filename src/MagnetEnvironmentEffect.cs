/*
 * Slides this camera-parented object in from beyond the left screen edge and back out, playing a
 * magnet sound. PlayEffect activates the object first, because a coroutine cannot start on an
 * inactive one, then stops any running PlayMagnetEffect and restarts it by name, so a repeat call
 * restarts the timing; _isPlaying keeps the sound from replaying on such a restart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using FunRaceSounds;

public class MagnetEnvironmentEffect : EnvironmentEffect
{
    private float _magnetWidth;
    private Vector3 _startPosition, _endPosition;

    public override void Init()
    {
        base.Init();

        _magnetWidth = 1f;

        Setup();
    }

    public override void Setup()
    {
        float cameraWidth = _camera.orthographicSize * _camera.aspect;
        _startPosition = new Vector3(-cameraWidth - _magnetWidth, 0, 10);
        // With orthographicSize 5 and aspect 1.6 the half-width is 8, so start x is -9, just off
        // the left edge, and end x is about -5.33.
        _endPosition = new Vector3(-cameraWidth / 3 * 2, 0, 10);

        transform.parent = _camera.transform;
        transform.localPosition = _startPosition;
        gameObject.SetActive(false);
    }

    public override void PlayEffect(float duration)
    {
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);

        StopEffect();
        StartCoroutine("PlayMagnetEffect", duration);
    }

    IEnumerator PlayMagnetEffect(float duration)
    {
        gameObject.SetActive(true);

        if (!_isPlaying)
        {
            AudioController.Instance.PlaySound(SoundTypes.magnet, transform.position);
            _isPlaying = true;
        }

        // For duration d: move in over d/2, start moving out at d, finish at 1.5d, then reset and
        // hide.
        transform.DOLocalMove(_endPosition, duration / 2).SetEase(Ease.InOutFlash);
        yield return new WaitForSeconds(duration);
        transform.DOLocalMove(_startPosition, duration / 2).SetEase(Ease.InOutFlash);
        yield return new WaitForSeconds(duration / 2);

        _isPlaying = false;
        transform.localPosition = _startPosition;
        gameObject.SetActive(false);
    }
    
    public override void StopEffect()
    {
        StopCoroutine("PlayMagnetEffect");
    }
}
