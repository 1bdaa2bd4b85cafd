/*
 * Animation that lifts a chest to its parent's origin at 2.2 scale, then shrinks it to nothing
 * back at its start, using one-second DOTween moves. Init remembers the original parent and
 * computes the positions. Animate reparents, recomputes the start relative to the new parent, runs
 * both phases and then restores the parent. StopAnimation snaps straight to the start position at
 * zero scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class OpenChestAnimation : Animable
{
    private Vector2 _startPosition;
    private Vector2 _activatePosition;
    private Vector2 _targetPosition;

    private RectTransform _rect;

    private Transform _activeParent;
    private Transform _deactiveParent;

    private float _animationTime;


    public override void Init()
    {
        base.Init();

        _deactiveParent = transform.parent;

        _animationTime = 1f;


        _rect = GetComponent<RectTransform>();
        CalculateCoordinates();
    }

    private void CalculateCoordinates()
    {
        _startPosition = _rect.anchoredPosition;
        _activatePosition = new Vector2(0, 0);

        _targetPosition = new Vector2(0, 0);
    }

    public override void PlayAnimation()
    {
    }

    private IEnumerator Animate()
    {
        _rect.transform.parent = _activeParent;

        // Recomputed after reparenting because anchoredPosition is relative to the new parent.
        CalculateCoordinates(); 


        _rect.DOAnchorPos(_activatePosition, _animationTime);
        _rect.DOScale(new Vector3(2.2f, 2.2f, 2.2f), _animationTime);

        yield return new WaitForSeconds(_animationTime);

        _rect.DOAnchorPos(_startPosition, _animationTime);
        _rect.DOScale(new Vector3(0, 0,0), _animationTime);


        yield return new WaitForSeconds(_animationTime);

        _rect.transform.parent = _deactiveParent;
    }

    public override void StopAnimation()
    {
        _rect.anchoredPosition = _startPosition;

        _rect.transform.localScale = new Vector3(0, 0, 0);
    }
}
