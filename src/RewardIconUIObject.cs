/*
 * A reward icon that pops in by scale over a random time up to 0.15 s shorter than the base time,
 * which staggers a group of icons, and scales to zero to hide.
 */
using DG.Tweening;
using UnityEngine;

public class RewardIconUIObject : UIObject
{
    public override void PlayActivateAnimation()
    {
        float animTime = Random.Range(_animationTime - 0.15f, _animationTime);
        _rectTransform.DOScale(1, animTime).SetEase(Ease.Flash);
    }

    public override void PlayDeactivateAnimation()
    {
        _rectTransform.DOScale(0, _animationTime).SetEase(Ease.Flash);
    }
}
