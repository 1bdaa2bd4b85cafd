using DG.Tweening;
using UnityEngine;

/// <summary>
/// Close button that slides down into view when activated and back up to its resting place when
/// deactivated.
/// </summary>
public class CloseButtonUIObject : UIObject
{
    public override void Init()
    {
        base.Init();

        _threshold = 19;

        CalculateCoordinates();
    }

    public override void CalculateCoordinates()
    {
        _deactivtedCoordinate = _rectTransform.anchoredPosition;
        // With a height of 80, the button moves down by 80 + 19 = 99 units.
        _activatedCoordinate = new Vector2(_rectTransform.anchoredPosition.x, _rectTransform.anchoredPosition.y - (_rectTransform.rect.height + _threshold));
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
