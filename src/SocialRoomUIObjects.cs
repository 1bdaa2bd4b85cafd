/*
 * DOTween show and hide behaviour for the social room UI. Some buttons scale between zero and full
 * size. The input field slides in from the right at its own height, and the join element slides
 * between its layout spot and an off-screen spot.
 */
using UnityEngine;
using DG.Tweening;

public class SocialRoomButtonUIObject : ButtonUIObject
{
    public override void Init()
    {
        base.Init();
        _rectTransform.localScale = new Vector3(0f, 0f, 0f);
    }

    public override void PlayActivateAnimation()
    {
        _rectTransform.DOScale(1, _animationTime);
    }

    public override void PlayDeactivateAnimation()
    {
        _rectTransform.DOScale(0, _animationTime);
    }
}

public class SocialRoomInputFieldUIObject : UIObject
{
    /// <summary>
    /// The field keeps its y and moves only horizontally. With screen 1920 and width 400, it is
    /// shown at x 0 and hidden at x 1360.
    /// </summary>
    public override void CalculateCoordinates(Vector2 screenSize)
    {
        _activatedCoordinate = new Vector2(0f, _rectTransform.anchoredPosition.y);
        _deactivtedCoordinate = new Vector2(screenSize.x / 2 + _rectTransform.sizeDelta.x, _rectTransform.anchoredPosition.y);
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
   
public class InviteButtonUIObject : ButtonUIObject
{
    public override void Init()
    {
        base.Init();
        transform.localScale = Vector3.zero;
    }

    public override void PlayActivateAnimation()
    {
        _rectTransform.DOScale(1f, _animationTime);
    }
    public override void PlayDeactivateAnimation()
    {
        _rectTransform.DOScale(0f, _animationTime);
    }
}

public class JoinRoomUIObject : ButtonUIObject
{
    public override void CalculateCoordinates(Vector2 screenSize)
    {
        // The shown position is whatever anchored position the object holds when this runs, and
        // the last line moves it away. It must therefore run while the object still sits at its
        // layout spot.
        _activatedCoordinate = new Vector2(_rectTransform.anchoredPosition.x, _rectTransform.anchoredPosition.y);
        // The hidden spot is off the right edge: with screen 1920 and width 200, x is 960 + 100 -
        // 10 = 1050, and y is 0.
        _deactivtedCoordinate = new Vector2(screenSize.x / 2 + _rectTransform.sizeDelta.x / 2 - 10, 0f);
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
