/*
 * Slides a collect button vertically between its resting spot and a spot one button height plus 15
 * units higher.
 */
using UnityEngine;
using DG.Tweening;

public class CollectButtonUIObject : ButtonUIObject
{
    public override void Init()
    {
        base.Init();
        _threshold = 15;
        // This must run after _threshold is set, because the raised position reads it.
        CalculateCoordinates();


        Position43 = new Vector2(-561.4f, 148.8f);
        Scale43 = new Vector2(524.8f, 253.3f);
    }

    public override void CalculateCoordinates()
    {
        _deactivtedCoordinate = _rectTransform.anchoredPosition;
        // For a button 100 high resting at y 40, the raised y is 40 + 100 + 15 = 155. Only y is
        // tweened below.
        _activatedCoordinate = new Vector2(_rectTransform.anchoredPosition.x, _rectTransform.anchoredPosition.y + (_rectTransform.rect.height+ _threshold));
    }

    public override void PlayActivateAnimation()
    {
        _rectTransform.DOAnchorPosY(_activatedCoordinate.y, _animationTime);
    }
    public override void PlayDeactivateAnimation()
    {
        _rectTransform.DOAnchorPosY( _deactivtedCoordinate.y , _animationTime);
    }
}
