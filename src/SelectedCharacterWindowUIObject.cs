using DG.Tweening;
using UnityEngine;

/// <summary>
/// Slides a window right and back in local space. Init fetches the RectTransform again, sets a
/// 105-unit gap and records the current local position as the hidden spot.
/// </summary>
public class SelectedCharacterWindowUIObject : UIObject
{
    public override void Init()
    {
        base.Init();
        _threshold = 105;
        _rectTransform = GetComponent<RectTransform>();
        CalculateCoordinates();
    }

    public override void CalculateCoordinates()
    {
        _deactivtedCoordinate = new Vector2(_rectTransform.localPosition.x, _rectTransform.localPosition.y);
        // The move equals the width plus the threshold. For example, x 0 with width 300 gives an
        // activated x of 405, while Y is left unchanged.
        _activatedCoordinate = new Vector2(_rectTransform.localPosition.x + (_rectTransform.rect.width + _threshold), _rectTransform.localPosition.y);
    }

    public override void PlayActivateAnimation()
    {
        _rectTransform.DOLocalMoveX(_activatedCoordinate.x, _animationTime);
    }

    public override void PlayDeactivateAnimation()
    {
        _rectTransform.DOLocalMoveX(_deactivtedCoordinate.x, _animationTime);
    }
}
