/*
 * A UIObject that shows a numeric or text value in a TextMeshPro label. It colors the label by
 * whether the value is sufficient and can play a DOTween error pulse. The object can be hidden,
 * and the label can be cleared even when no text component is assigned.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ValueContainer : UIObject
{
	public Color SufficientColor;

	public Color InSufficientColor;

	public TextMeshProUGUI ValueText;

	public void SetValue(int val)
	{
		ValueText.text = val.ToString();
	}

	public void SetValue(string val)
	{
		ValueText.text = val;
	}

	public void SetEmptyValue()
	{
		if (ValueText != null)
		{
			ValueText.text = string.Empty;
		}
	}

	public void SetVisibility(bool isVisible)
	{
		base.gameObject.SetActive(isVisible);
	}

	public void SetInsufficient(bool insufficient)
	{
		ValueText.color = ((!insufficient) ? SufficientColor : InSufficientColor);
	}

	/// <summary>
	/// The scale pulses to 1.75 and back, with each leg taking _animationTime + 0.1 (0.35 s with
	/// the default 0.25). The text flashes to white and ends red, whatever the sufficient and
	/// insufficient colors are.
	/// </summary>
	public void PlayErrorAnimation()
	{
		base.transform.DOScale(1.75f, _animationTime + 0.1f).SetEase(Ease.OutSine).OnComplete(delegate
		{
			base.transform.DOScale(1f, _animationTime + 0.1f).SetEase(Ease.InSine);
		});
		ValueText.DOColor(Color.white, _animationTime).SetEase(Ease.Flash).OnComplete(delegate
		{
			ValueText.DOColor(Color.red, _animationTime).SetEase(Ease.Flash);
		});
	}
}
