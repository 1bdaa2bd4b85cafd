/*
 * Slides a window down and back in local space. Init fetches the RectTransform, sets a 27-unit gap
 * and records the current local position as the hidden spot.
 */
using DG.Tweening;
using UnityEngine;

public class SelectedPlayerWindowUIObject : UIObject
{
    public override void Init()
    {
        base.Init();
        _threshold = 27;
        _rectTransform = GetComponent<RectTransform>();
        CalculateCoordinates();
    }

    public override void CalculateCoordinates()
    {
        _deactivtedCoordinate = new Vector2(_rectTransform.localPosition.x, _rectTransform.localPosition.y);
        // For example, y 0 with height 200 gives an activated y of -227, while X is left
        // unchanged.
        _activatedCoordinate = new Vector2(_rectTransform.localPosition.x, _rectTransform.localPosition.y - (_rectTransform.rect.height + _threshold));
    }

    public override void PlayActivateAnimation()
    {
        _rectTransform.DOLocalMoveY(_activatedCoordinate.y, _animationTime);
    }

    public override void PlayDeactivateAnimation()
    {
        _rectTransform.DOLocalMoveY(_deactivtedCoordinate.y, _animationTime);
    }
}
