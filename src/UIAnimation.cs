/*
 * Base class for UI animations. Setup sets the shared 0.5-second duration, and the other virtual
 * hooks do nothing unless overridden.
 */
using UnityEngine;

public class UIAnimation : MonoBehaviour
{
    protected float _animationTime;    

    public Transform Target;

    public virtual void Setup()
    {
        _animationTime = .5f;
    }
    public virtual void StartAnimation()
    {

    }
    public virtual void StartAnimationWithParams(int particleCount)
    {

    }
    public virtual void FinishAnimation()
    {

    }
    public virtual void ForceStopAnimation()
    {

    }
}
