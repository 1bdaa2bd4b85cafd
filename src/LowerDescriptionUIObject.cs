/*
 * Slides a frame up by exactly its own height to show it and back to its starting y to hide it.
 */
using DG.Tweening;
using UnityEngine;

public class LowerDescriptionUIObject : UIObject
{
    public override void Init()
    {
        base.Init();

        _threshold = 0f;

        // Coordinates come from the anchored position at Init, so the frame must sit in its hidden
        // spot when Init runs.
        CalculateCoordinates();

        Position43 = new Vector2(-193.6f, 108.79f);
        Scale43 = new Vector2(389.1f, 190.7f);
    }

    public override void CalculateCoordinates()
    {
        _deactivtedCoordinate = _rectTransform.anchoredPosition;

        _activatedCoordinate = new Vector2(_rectTransform.anchoredPosition.x, _rectTransform.anchoredPosition.y + (_rectTransform.rect.height + _threshold));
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
