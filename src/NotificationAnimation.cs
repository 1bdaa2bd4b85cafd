using DG.Tweening;
using UnityEngine;

/// <summary>
/// The pulse of a notification badge (on a menu button): while enabled the badge grows and
/// shrinks in an endless loop; disabled, it stands still at its normal size.
/// </summary>
public class NotificationAnimation : MonoBehaviour
{
    public float PulseScale = 1.15f;
    public float PulseTime = 0.5f;

    private Tween _pulseTween;

    public void EnableAnimations(bool isEnabled)
    {
        _pulseTween.Kill();
        _pulseTween = null;
        transform.localScale = Vector3.one;

        if (isEnabled)
        {
            _pulseTween = transform.DOScale(PulseScale, PulseTime).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
        }
    }

    private void OnDestroy()
    {
        _pulseTween.Kill();
    }
}
