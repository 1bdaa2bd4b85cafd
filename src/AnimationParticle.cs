/*
 * A pooled UI particle flies from a fixed anchored start point to a world-space target while it
 * shrinks, then hides itself and snaps back so it can be reused. Setup must run before Move,
 * because Move uses the cached RectTransform and scale.
 */
using DG.Tweening;
using UnityEngine;

public class AnimationParticle : MonoBehaviour
{
    private Vector2 _startPosition;
    private RectTransform _rectTransform;
    private Vector3 _originalScale;

    /// <summary>
    /// Scale is reset to 1 before it is cached, so every later Move starts at full size. The
    /// particle stays hidden until Move shows it.
    /// </summary>
    public void Setup(Vector2 startPosition)
    {
        this.transform.localScale = new Vector3(1, 1, 1);
        _originalScale = this.transform.localScale;
        _startPosition = startPosition;
        _rectTransform = GetComponent<RectTransform>();
        _rectTransform.anchoredPosition = _startPosition;
        SetRandomRotation();
        this.gameObject.SetActive(false);
    }

    void SetRandomScale()
    {
        float scale = Random.Range(0.2f, 1f);
        this.transform.localScale = new Vector3(scale, scale, scale);
    }

    void SetRandomRotation()
    {
        float rotate = Random.Range(-45f, 45f);
        this.transform.localEulerAngles = new Vector3(0, 0, rotate);
    }

    public void Move(Vector2 target, float animTime)
    {
        this.transform.localScale = _originalScale;
        // The shrink tween ends at half the cached scale, so a scale of 1 ends at 0.5.
        float scale = this.transform.localScale.x / 2;
        this.gameObject.SetActive(true);
        _rectTransform.DOMove(target, animTime).
            SetEase(Ease.InOutCubic).OnComplete(Deactivate);
        _rectTransform.DOScale(new Vector3(scale, scale, scale), animTime).
            SetEase(Ease.InOutElastic);
            
    }

    void Deactivate()
    {
        this.gameObject.SetActive(false);
        _rectTransform.anchoredPosition = _startPosition;
    }
}
