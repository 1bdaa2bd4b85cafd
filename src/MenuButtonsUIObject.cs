/*
 * Slides the menu buttons vertically between their resting local position and a point one height
 * plus 16 units higher.
 */
using UnityEngine;
using DG.Tweening;

public class MenuButtonsUIObject : UIObject
{

    public override void Init()
    {
        base.Init();
        _threshold = 16f;
        _rectTransform = GetComponent<RectTransform>();
        CalculateCoordinates();
    }

    public override void CalculateCoordinates()
    {
        // Uses localPosition rather than anchoredPosition; a bar of height 200 resting at y -500
        // gets an activated y of -284.
        _deactivtedCoordinate = new Vector2(_rectTransform.localPosition.x, _rectTransform.localPosition.y);
        _activatedCoordinate = new Vector2(
            _rectTransform.localPosition.x,
            _rectTransform.localPosition.y + (_rectTransform.rect.height + _threshold));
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
