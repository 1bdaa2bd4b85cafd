/*
 * Defines a base animatable component whose four hooks do nothing, and a chest variant that loops
 * a shake-and-hop tween and puts the chest back where it started when stopped. Init must run
 * first, since the chest caches its RectTransform and starting anchored position there for the
 * other calls to use.
 */
using DG.Tweening;
using UnityEngine;

public class Animable : MonoBehaviour
{
    public virtual void Init() { }
    public virtual void PlayAnimation() { }
    public virtual void PlayLoopAnimation() { }
    public virtual void StopAnimation() { }
}

public class AnimableChest : Animable
{
    private RectTransform _rect;
    private Vector2 _tempAnchorPosition;

    private Sequence _sequence;

    public override void Init()
    {
        _rect = GetComponent<RectTransform>();
        // The position cached here is what StopAnimation restores, so it should be taken while the
        // chest is at rest.
        _tempAnchorPosition = _rect.anchoredPosition;
    }

    public override void PlayAnimation()
    {
       
    }

    public override void PlayLoopAnimation()
    {
        // An existing sequence is reused, so a second call appends another shake and hop to the
        // same sequence instead of starting a fresh one.
        if (_sequence == null)
        {
            _sequence = DOTween.Sequence();
        }
        
        Tweener scale = _rect.DOShakeScale(1f, 0.1f, 1, 5f);

        // Hops one jump of power 1 over one second to a point 10 units below where the chest is at
        // the moment of the call, so with the yoyo loop it goes down and back up.
        Sequence move = _rect.DOJumpAnchorPos(_rect.anchoredPosition - new Vector2(0f, 10f), 1f, 1, 1f);

        _sequence.Append(scale);
        _sequence.Join(move);
        // A loop count of -1 repeats without end, and Yoyo plays every other cycle in reverse.
        _sequence.SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
    }

    public override void StopAnimation()
    {
        if (_sequence != null)
        {
            // The sequence is killed before the reset so a still-running tween cannot overwrite
            // the restored scale and position.
            _sequence.Kill();           
            _rect.transform.localScale = new Vector3(1f, 1f, 1f);
            _rect.anchoredPosition = _tempAnchorPosition;
        }
        
    }
}
