using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// Gold or diamond counter that can count up to a new value and slides upward when hidden.
/// </summary>
public class CurrencyUIObject : ButtonUIObject
{
    public TextMeshProUGUI ValueText;
    private Color valueOriginColor;

    private int _prevCount;
    private int _currentCount;
    private int increasingAmountForAnimation;

    public override void Init()
    {
        base.Init();

        _threshold = 27;
        _animationTime = 0.25f;
        valueOriginColor = ValueText.color;

        CalculateCoordinates();
    }

    public override void CalculateCoordinates()
    {
        _activatedCoordinate = _rectTransform.anchoredPosition;
        _deactivtedCoordinate = new Vector2(_rectTransform.anchoredPosition.x, _rectTransform.anchoredPosition.y + (_rectTransform.rect.height + _threshold));
    }

    public override void PlayActivateAnimation()
    {
        _rectTransform.DOAnchorPosY(_activatedCoordinate.y, _animationTime);
    }

    public override void PlayDeactivateAnimation()
    {
        _rectTransform.DOAnchorPosY(_deactivtedCoordinate.y, _animationTime);
    }

    /// <summary>
    /// Animated updates restart the count-up from whatever number is currently shown.
    /// </summary>
    public void SetValue(int endVal, bool isAnimate = false)
    {
        if (isAnimate)
        {
            StopCoroutine("AnimateEarning");
            StartCoroutine("AnimateEarning", endVal);
        }
        else
        {
            PlayBounceEffect();
            ValueText.text = endVal.ToString();
        }
    }

    private void PlayBounceEffect()
    {
        // ResetScale snaps the scale back to 1 once the bounce finishes.
        _rectTransform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), .25f).SetEase(Ease.OutBounce).OnComplete(ResetScale);
    }

    private IEnumerator AnimateEarning(int endVal)
    {
        // Needs the text to hold a plain integer, which is why every update writes
        // endVal.ToString().
        int startVal = System.Convert.ToInt32(ValueText.text);
        var wait = new WaitForSeconds(.02f);

        increasingAmountForAnimation = 1;

        int loopCount = 0;
        int nextVal = startVal;

        // Counts upward only. If the new value is not larger, the loop is skipped and the text
        // jumps straight to it.
        while (startVal < endVal)
        {
            if (startVal < endVal)
            {
                nextVal = startVal + increasingAmountForAnimation;

                if (nextVal > endVal)
                {
                    nextVal = endVal;
                }

                startVal = nextVal;

                ValueText.text = startVal.ToString();

                loopCount++;

                // The step grows by 50 every 11 ticks. The first 11 ticks add 1 each and the next
                // 11 add 51 each, so after about 0.44 s the counter is 572 higher, capped at
                // endVal.
                if(loopCount % 11 == 0)
                {
                    increasingAmountForAnimation += 50;
                }
            }

            yield return wait;
        }

        PlayBounceEffect();

        ValueText.text = endVal.ToString();
    }

    private void ResetScale()
    {
        _rectTransform.localScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// Briefly enlarges the number and flashes it red, then returns to the original size and
    /// colour.
    /// </summary>
    public virtual void PlayErrorAnimation()
    {
        ValueText.transform.DOScale(1.35f, .1f).SetEase(Ease.OutSine).OnComplete(() =>
        {
            ValueText.transform.DOScale(1f, .1f).SetEase(Ease.InSine);
        });

        ValueText.DOColor(Color.red, _animationTime).SetEase(Ease.Flash).OnComplete(() =>
        {
            ValueText.DOColor(valueOriginColor, _animationTime).SetEase(Ease.Flash);
        });
    }
}
