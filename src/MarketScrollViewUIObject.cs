/*
 * Slides the market scroll view horizontally: its resting anchored position is the deactivated
 * point, and the activated point lies one full width further left.
 */
using UnityEngine;
using DG.Tweening;

public class MarketScrollViewUIObject : UIObject {

    public override void Init()
    {
        base.Init();
        _threshold = 0f;
        _rectTransform = GetComponent<RectTransform>();
        CalculateCoordinates();
    }

    public override void CalculateCoordinates()
    {
        // Taken from the current position, so this must run while the view is at rest; at x 0 with
        // width 1080 the activated x is -1080, since the threshold is 0.
        _deactivtedCoordinate = _rectTransform.anchoredPosition;
        _activatedCoordinate = new Vector2(
            _rectTransform.anchoredPosition.x - (_rectTransform.rect.width + _threshold),
            _rectTransform.anchoredPosition.y);
    }

    public override void PlayActivateAnimation()
    {
        _rectTransform.DOAnchorPosX(_activatedCoordinate.x, _animationTime);
    }

    public override void PlayDeactivateAnimation()
    {
        _rectTransform.DOAnchorPosX(_deactivtedCoordinate.x, _animationTime);
    }

    public override void ApplyWidth(float width)
    {
        // The width changes the activated point, so the coordinates are recalculated right after
        // resizing.
        _rectTransform.sizeDelta = new Vector2(width, _rectTransform.sizeDelta.y);
        CalculateCoordinates();
    }

}
