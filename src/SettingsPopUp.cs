/*
 * A pop-up that fits itself to the screen, then grows from scale 0 to 1 after enabling its Canvas
 * and shrinks back when hidden.
 */
using DG.Tweening;
using UnityEngine;

public class SettingsPopUp : UIObject
{
    public Canvas _Canvas;

    public override void Init()
    {
        base.Init();
        _Canvas = GetComponent<Canvas>();
        referenceSize = new Vector2(1367.3f, 851.8f);
    }

    public override void PlaceThroughScreenSize(Vector2 screenSize)
    {
        float oldHeight = _rectTransform.sizeDelta.y;
        float maintainBorder = 50;
        float newHeight = screenSize.y - maintainBorder * 2;
        float newXsize = newHeight * referenceSize.x / referenceSize.y;
        // For a 1920x1080 screen, the height is 980 and the width is about 1573, which is under
        // 1820, so the size applies. A wider result leaves the old size untouched.
        if (newXsize < screenSize.x - maintainBorder * 2)
        {
            _rectTransform.sizeDelta = new Vector2(newXsize, newHeight);
        }
        // The zero scale starts the pop-up hidden, ready for the activation tween.
        transform.localScale = new Vector3(0, 0, 0);

    }

    public override void PlayActivateAnimation()
    {
        _Canvas.enabled = true;
        transform.DOScale(1, _animationTime).SetEase(Ease.OutSine);
    }

    public override void PlayDeactivateAnimation()
    {
        transform.DOScale(0, _animationTime).SetEase(Ease.InSine);
    }
}
