/*
 * Base effect: Init caches Camera.main for subclasses' Setup; Setup, PlayEffect and StopEffect do
 * nothing unless overridden.
 */
using UnityEngine;

public class EnvironmentEffect : MonoBehaviour

{
    protected Camera _camera;
    protected bool _isPlaying;
    public virtual void Init() { _camera = Camera.main; }

    public virtual void Setup() { }

    public virtual void PlayEffect(float duration) { }

    public virtual void StopEffect() { }
}
