/*
 * Three chooser buttons with different DOTween show and hide motions. The game-type chooser slides
 * in from the left and the player-count chooser mirrors it from the right. Each slider takes its
 * hidden and shown positions from the panel size in CalculateCoordinates, and parks there hidden
 * until an activate tween runs. The map chooser grows from zero scale to full size and shrinks
 * back.
 */
using UnityEngine;
using DG.Tweening;

public class GameTypeChooserUIObject : ButtonUIObject
{
    public override void CalculateCoordinates(Vector2 screenSize)
    {
        // Shown x is the button width plus 200 to the left of the anchor. Hidden x is half the
        // screen plus the width, which puts it off the left edge. With width 300 and screen 1920,
        // shown is -500 and hidden is -1260.
        _activatedCoordinate = new Vector2(0f - _rectTransform.sizeDelta.x - 200, 0f);
        _deactivtedCoordinate = new Vector2(0f - screenSize.x / 2 - _rectTransform.sizeDelta.x, 0f);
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

public class MapTypeChooserUIObject : ButtonUIObject
{
    public override void Init()
    {
        base.Init();
        _rectTransform.localScale = new Vector3(0f, 0f, 0f);
    }

    public override void PlayActivateAnimation()
    {
        _rectTransform.DOScale(1f, _animationTime).SetEase(Ease.InOutExpo);
    }

    public override void PlayDeactivateAnimation()
    {
        _rectTransform.DOScale(0f, _animationTime).SetEase(Ease.InOutExpo);
    }
}

public class PlayerCountChooserUIObject : ButtonUIObject
{
    public override void CalculateCoordinates(Vector2 screenSize)
    {
        // Mirror of the game-type chooser: with width 300 and screen 1920, shown x is 500 and
        // hidden x is 1260, off the right edge.
        _activatedCoordinate = new Vector2(_rectTransform.sizeDelta.x + 200, 0f);
        _deactivtedCoordinate = new Vector2(screenSize.x / 2 + _rectTransform.sizeDelta.x, 0f);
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
