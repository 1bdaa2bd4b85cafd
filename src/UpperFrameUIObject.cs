using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Top frame that slides off above the screen when deactivated.
/// </summary>
public class UpperFrameUIObject : UIObject
{
    public override void Init()
    {
        base.Init();

        // Half the screen height, so the frame is hidden fully above its resting place.
        _threshold = Screen.height * 0.5f;

        CalculateCoordinates();

        Position43 = new Vector2(-555.9f, -138.9f);
        Scale43 = new Vector2(524.8f, 253.3f);
    }

    public override void CalculateCoordinates()
    {
        _activatedCoordinate = _rectTransform.anchoredPosition;
        // A 200-unit frame on a 1080-pixel screen moves up 200 + 540 = 740 units.
        _deactivtedCoordinate = new Vector2(_rectTransform.anchoredPosition.x, _rectTransform.anchoredPosition.y + (_rectTransform.rect.height + _threshold));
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
