/*
 * Pops a UI element in by scaling it to 1 over 0.1 s and then spins it one full turn over 2 s;
 * hiding shrinks it to 0.
 */
using DG.Tweening;
using UnityEngine;

public class FlashEffectUIObject : UIObject
{
    public override void Init()
    {
        base.Init();

        // Both values are set before CalculateCoordinates, which reads _threshold. For example, a
        // height of 100 at y 0 gives an activated y of 127.
        _threshold = 27f;

        _animationTime = 0.1f;

        CalculateCoordinates();

        Position43 = new Vector2(-193.6f, 108.79f);
        Scale43 = new Vector2(389.1f, 190.7f);
    }

    public override void CalculateCoordinates()
    {
        _deactivtedCoordinate = _rectTransform.anchoredPosition;

        _activatedCoordinate = new Vector2(_rectTransform.anchoredPosition.x, _rectTransform.anchoredPosition.y + (_rectTransform.rect.height + _threshold));
    }

    public override void PlayActivateAnimation()
    {
        transform.DOScale(1, _animationTime).SetEase(Ease.InFlash).OnComplete(() =>
        {
            transform.DORotate(new Vector3(0, 0, 360), 2.0f, RotateMode.FastBeyond360);
        });
    }

    public override void PlayDeactivateAnimation()
    {
        transform.DOScale(0, _animationTime).SetEase(Ease.Flash);
    }
}
