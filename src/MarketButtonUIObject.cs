/*
 * Market button that slides vertically between two positions computed from its own place and
 * height. Init sets the threshold before CalculateCoordinates because the raised position uses it.
 * For example, at y 0 with height 200, the lowered y is -50 and the raised y is 201.
 */
using UnityEngine;
using DG.Tweening;

public class MarketButtonUIObject : ButtonUIObject
{
    public override void Init()
    {
        base.Init();

        _threshold = 1f;
        CalculateCoordinates();

        Position43 = new Vector2(394.6f, 107f);
        Scale43 = new Vector2(289.3f, 190.7f);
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
