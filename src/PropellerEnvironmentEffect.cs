/*
 * Moves this camera-parented object in from beyond the right screen edge, holds it, then moves it
 * back and hides it. PlayEffect stops any running PlayPropellerEffect coroutine and restarts it by
 * name; the rotation shake starts only when no earlier run is still flagged by _isPlaying.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PropellerEnvironmentEffect : EnvironmentEffect
{
    private Vector3 _startPosition, _endPosition;

    public override void Init()
    {
        base.Init();

        Setup();
    }

    public override void Setup()
    {
        float cameraWidth = _camera.orthographicSize * _camera.aspect;
        _startPosition = new Vector3(cameraWidth + 6, 0, 10);
        // With half-width 8, start x is 14 and end x is 8 / 7 * 6, about 6.86, just inside the
        // right edge.
        _endPosition = new Vector3(cameraWidth / 7 * 6, 0, 10);

        transform.parent = _camera.transform;
        transform.localPosition = _startPosition;
        gameObject.SetActive(false);
    }

    public override void PlayEffect(float duration)
    {
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);

        StopEffect();
        StartCoroutine("PlayPropellerEffect", duration);
    }

    IEnumerator PlayPropellerEffect(float duration)
    {
        WaitForSeconds wait = new WaitForSeconds(duration);

        transform.DOLocalMove(_endPosition, duration);

        if (!_isPlaying)
        {
            transform.DOShakeRotation(3, 15, 10, 60, true);
            _isPlaying = true;
        }

        // For duration 2: in over 2s, moving out starts at 4s, reset and hidden at 6s.
        yield return new WaitForSeconds(duration * 2);
        transform.DOLocalMove(_startPosition, duration);
        yield return wait;

        transform.localPosition = _startPosition;

        _isPlaying = false;
        gameObject.SetActive(false);
    }

    public override void StopEffect()
    {
        StopCoroutine("PlayPropellerEffect");
    }
}
