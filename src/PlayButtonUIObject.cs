/*
 * Play button that tweens its y position between two spots. The lowered spot is a quarter of its
 * height below where it sits, and the raised spot is its height plus 15 above. With height 250 at
 * y 100, those are 37.5 and 365. The threshold must be set before CalculateCoordinates, as Init
 * does.
 */
using UnityEngine;
using DG.Tweening;

public class PlayButtonUIObject : ButtonUIObject
{
    public override void Init()
    {
        base.Init();

        _threshold = 15f;
        CalculateCoordinates();

        Position43 = new Vector2(-561.4f, 148.8f);
        Scale43 = new Vector2(524.8f, 253.3f);
    }

    public override void CalculateCoordinates()
    {
        _deactivtedCoordinate = _rectTransform.anchoredPosition;
        _deactivtedCoordinate.y -= _rectTransform.rect.height * 0.25f;

        _activatedCoordinate = new Vector2(_rectTransform.anchoredPosition.x, _rectTransform.anchoredPosition.y + _rectTransform.rect.height + _threshold);
    }

    public override void PlayActivateAnimation()
    {
        _rectTransform.DOAnchorPosY(_activatedCoordinate.y, _animationTime);
    }

    public override void PlayDeactivateAnimation()
    {
        _rectTransform.DOAnchorPosY(_deactivtedCoordinate.y, _animationTime);
    }
}
