/*
 * Shows and hides a window by tweening its vertical scale between 0 and 1. Init collapses it to
 * zero height, and the hide tween switches the Canvas off only after the tween finishes.
 */
using DG.Tweening;
using UnityEngine;

public class ConfigModWindowUIObject : UIObject
{
    [HideInInspector]public Canvas _Canvas;

    public override void Init()
    {
        base.Init();
        _Canvas = GetComponent<Canvas>();
        _rectTransform.localScale = new Vector3(1, 0, 1);
    }

    public override void PlayActivateAnimation()
    {
        _rectTransform.DOScaleY(1,_animationTime).SetEase(Ease.OutSine);
    }

    public override void PlayDeactivateAnimation()
    {
        _rectTransform.DOScaleY(0, _animationTime).SetEase(Ease.InSine).OnComplete(() => 
        {
            _Canvas.enabled = false;
        });
    }
}
