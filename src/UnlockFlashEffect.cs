/*
 * A flash sprite that grows to half scale and keeps spinning while shown, then scales to zero and
 * stops spinning when hidden. The spin coroutine handle is stored so a repeated activation
 * replaces the rotation instead of stacking a second one.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class UnlockFlashEffect : MonoBehaviour
{
    public float AnimationSpeed = 0.5f;

    private Coroutine rotateRoutine;

    public void PlayActivateAnimation()
    {
        // Stops a previous spin first, since two coroutines would double the rotation speed.
        if (rotateRoutine != null)
            StopCoroutine(rotateRoutine);

        transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), AnimationSpeed).SetEase(Ease.OutFlash);
        rotateRoutine = StartCoroutine(RotateEffect());
    }

    public void PlayDeactivateAnimation()
    {
        transform.DOScale(0, AnimationSpeed).SetEase(Ease.Flash);
        if (rotateRoutine != null)
        {
            StopCoroutine(rotateRoutine);
            rotateRoutine = null;
        }
    }

    private IEnumerator RotateEffect()
    {
        while(true)
        {
            // Rotates 30 degrees per second around z, scaled by frame time so the speed does not
            // depend on frame rate.
            transform.Rotate(0, 0, 30 * Time.deltaTime);
            yield return null;
        }
    }
}
