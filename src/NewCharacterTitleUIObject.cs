/*
 * A title box that drops by its own height from the position it has during Init and later returns,
 * animating only y over a quarter second. The position read in Init becomes the hidden spot.
 */
using DG.Tweening;
using UnityEngine;

public class NewCharacterTitleUIObject : UIObject
{
    public override void Init()
    {
        base.Init();
        _threshold = 0;
        _animationTime = 0.25f;
        CalculateCoordinates();
        Position43 = new Vector2(-555.9f, -138.9f);
        Scale43 = new Vector2(524.8f, 253.3f);
    }

    public override void CalculateCoordinates()
    {
        _deactivtedCoordinate = _rectTransform.anchoredPosition;
        // This moves the box downward, the opposite of the description box. For example, start 100
        // with height 253.3 gives an active y of -153.3.
        _activatedCoordinate = new Vector2(_rectTransform.anchoredPosition.x, _rectTransform.anchoredPosition.y - _rectTransform.rect.height - _threshold);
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
