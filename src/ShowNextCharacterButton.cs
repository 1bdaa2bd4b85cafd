/*
 * A button that slides up by its own height plus 140 units from where it stands during Init, then
 * slides back, animating only y.
 */
using DG.Tweening;
using UnityEngine;

public class ShowNextCharacterButton : ButtonUIObject
{
    public override void Init()
    {
        base.Init();
        _threshold = 140;
        CalculateCoordinates();
        Position43 = new Vector2(-193.6f, 108.79f);
        Scale43 = new Vector2(389.1f, 190.7f);
    }

    public override void CalculateCoordinates()
    {
        _deactivtedCoordinate = _rectTransform.anchoredPosition;
        // For example, a start y of -300 with a rect height of 120 gives an active y of -300 + 120
        // + 140 = -40.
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
