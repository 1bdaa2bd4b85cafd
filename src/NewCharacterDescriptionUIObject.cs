/*
 * A description box that rises by its own height from wherever it sits during Init, then drops
 * back, animating only y. Its resting position is read in Init, so the box must be in its hidden
 * place at that moment.
 */
using DG.Tweening;
using UnityEngine;

public class NewCharacterDescriptionUIObject : UIObject
{
    public override void Init()
    {
        base.Init();
        _threshold = 0;
        CalculateCoordinates();
        Position43 = new Vector2(-193.6f, 108.79f);
        Scale43 = new Vector2(389.1f, 190.7f);
    }

    public override void CalculateCoordinates()
    {
        _deactivtedCoordinate = _rectTransform.anchoredPosition;
        // The target y is the start y plus the rect height plus _threshold, which is zero here.
        // For example, start -200 with height 190.7 gives -9.3.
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
