/*
 * Slides a button panel with DOTween between its laid-out anchored position and a point to the
 * left of the screen, and starts it at that hidden point.
 */
using DG.Tweening;
using UnityEngine;

public class CreateRoomUIObject : ButtonUIObject
{
    public override void CalculateCoordinates(Vector2 screenSize)
    {
        _activatedCoordinate = new Vector2(_rectTransform.anchoredPosition.x, _rectTransform.anchoredPosition.y);
        // Example: with screen width 1080 and panel width 200, x = -540 - 100 - 10 = -650.
        _deactivtedCoordinate = new Vector2(-screenSize.x / 2 - _rectTransform.sizeDelta.x / 2 - 10, 0);
        SetAnchoredPosition(_deactivtedCoordinate);
    }
    public override void PlayActivateAnimation()
    {
        _rectTransform.DOAnchorPos(_activatedCoordinate, _animationTime);
    }
    public override void PlayDeactivateAnimation()
    {
        _rectTransform.DOAnchorPos(_deactivtedCoordinate, _animationTime);
    }
}
