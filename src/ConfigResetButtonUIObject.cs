/*
 * Slides a button down and back on the Y axis of its anchored position, with a threshold of zero.
 * Init records both end points, so the button must sit at its resting spot when Init runs.
 */
using DG.Tweening;
using UnityEngine;

public class ConfigResetButtonUIObject : ButtonUIObject
{

    public override void Init()
    {
        base.Init();
        _threshold = 0;
        CalculateCoordinates();
        Position43 = new Vector2(-555.9f, -138.9f);
        Scale43 = new Vector2(524.8f, 253.3f);
    }

    public override void CalculateCoordinates()
    {
        _deactivtedCoordinate = _rectTransform.anchoredPosition;
        // The target is one full rect height below the start. For example, y 0 with height 100
        // gives an activated y of -100.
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
