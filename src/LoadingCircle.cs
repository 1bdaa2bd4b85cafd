/*
 * Spinning loading indicator: the idle animation rotates the rect 180 degrees every 0.5 s with
 * incremental loops, so it keeps turning forever.
 */
using UnityEngine;
using DG.Tweening;

public class LoadingCircle : UIObject
{
	Tweener _loadingTween;

	public override void Init()
	{
		base.Init();
	}

	public override void StartIdleAnimation()
	{
		var rotateAngle = new Vector3(0,0,-180);
		_loadingTween = _rectTransform.DORotate(rotateAngle, 0.5f , RotateMode.Fast).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Flash);
	}

	public override void StopIdleAnimation()
	{
		// StartIdleAnimation must run first, since the tween is only assigned there.
		_loadingTween.Kill();
	}

}
