/*
 * A power-up button that sits on one of two mirrored sides. By default it is left-anchored at
 * (200, 152). When long-reverted it switches to the right anchors with x negated, giving (-200,
 * 152). LongRevert toggles the side, UpdatePosition sets it from an explicit flag, and
 * SetDefaultPosition forces the left side. The short-revert flag has no effect on this button.
 */
using UnityEngine;

public class UIPowerUpButton : UIButton
{
	public override void Init()
	{
		base.Init();
		_defaultPosition = new Vector2(200f, 152f);
	}

	/// <summary>
	/// Toggle, so two calls return the button to where it started; the anchor and position flags
	/// must match the actual layout for this to work.
	/// </summary>
	public override void LongRevert()
	{
		_isLongReverted = !_isLongReverted;
		if (_isLongReverted)
		{
			_rectTransform.anchorMax = RightAnchorMax;
			_rectTransform.anchorMin = RightAnchorMin;
			_rectTransform.anchoredPosition = new Vector2(0f - _defaultPosition.x, _defaultPosition.y);
		}
		else
		{
			_rectTransform.anchorMax = LeftAnchorMax;
			_rectTransform.anchorMin = LeftAnchorMin;
			_rectTransform.anchoredPosition = _defaultPosition;
		}
	}

	/// <summary>
	/// The short flag is ignored here; only the long flag picks the side.
	/// </summary>
	public override void UpdatePosition(bool isLongReverted, bool isShortReverted)
	{
		_isLongReverted = isLongReverted;
		if (_isLongReverted)
		{
			_rectTransform.anchorMax = RightAnchorMax;
			_rectTransform.anchorMin = RightAnchorMin;
			_rectTransform.anchoredPosition = new Vector2(0f - _defaultPosition.x, _defaultPosition.y);
		}
		else
		{
			_rectTransform.anchorMax = LeftAnchorMax;
			_rectTransform.anchorMin = LeftAnchorMin;
			_rectTransform.anchoredPosition = _defaultPosition;
		}
	}

	public override void SetDefaultPosition()
	{
		_isLongReverted = false;
		_rectTransform.anchorMax = LeftAnchorMax;
		_rectTransform.anchorMin = LeftAnchorMin;
		_rectTransform.anchoredPosition = _defaultPosition;
	}
}
