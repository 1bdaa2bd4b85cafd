/*
 * Slides the social button vertically. Init sets a threshold of 1, computes both targets, and
 * assigns fixed Position43 and Scale43 values. Activate and deactivate tween the anchored Y to the
 * stored targets.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class SocialButtonUIObject : ButtonUIObject
{
    public override void Init() {
        base.Init();
        _threshold = 1f;
        CalculateCoordinates();
        Position43 = new Vector2(673.1f, 107f);
        Scale43 = new Vector2(300.9f, 190.7f);
    }

    public override void CalculateCoordinates() {
        _deactivtedCoordinate = _rectTransform.anchoredPosition;
        // For a rect height of 200, the deactivated target is 50 below the current position and
        // the activated target 201 above it.
        _deactivtedCoordinate.y -= _rectTransform.rect.height * 0.25f;

        _activatedCoordinate = new Vector2(_rectTransform.anchoredPosition.x,
                                          _rectTransform.anchoredPosition.y + (_rectTransform.rect.height +
                                          _threshold));
    }

    public override void PlayActivateAnimation() {
        _rectTransform.DOAnchorPosY(_activatedCoordinate.y, _animationTime);
    }

    public override void PlayDeactivateAnimation() {
        _rectTransform.DOAnchorPosY(_deactivtedCoordinate.y, _animationTime);
    }
}
