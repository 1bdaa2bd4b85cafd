/*
 * A right-side button with two horizontal placements. It sits at (-182.5, 142) by default and
 * moves to (-432, 142) when short-reverted. When long-reverted it is mirrored onto the left
 * anchors with x negated. The RectTransform InteractionArea moves with it:
 * RevertRightToLeftInteractionArea and RevertLeftToRightInteractionArea undo each other.
 * ShortRevert toggles from the current state, so its flips must stay paired. UpdatePosition and
 * SetDefaultPosition first reset the area from the offsets stored in Init and then apply at most
 * one flip.
 */
using UnityEngine;

public class UIUpButton : UIButton
{
	public override void Init()
	{
		base.Init();
		_defaultPosition = new Vector2(-182.5f, 142f);
		_revertedPosition = new Vector2(-432f, 142f);
		// Captures the interaction area's starting offsets as the defaults kept in these fields.
		_defaultOffsetMaxInteractionArea = InteractionArea.offsetMax;
		_defaultOffsetMinInteractionArea = InteractionArea.offsetMin;
	}

	public override void SetDefaultPosition()
	{
		_rectTransform.anchorMin = RightAnchorMin;
		_rectTransform.anchorMax = RightAnchorMax;
		_rectTransform.anchoredPosition = _defaultPosition;
		ResetInteractionAreaPosition();
		_isShortReverted = false;
		_isLongReverted = false;
	}

	/// <summary>
	/// Maps x offsets (min, max) to (-max, min); for example, (-50, 120) becomes (-120, -50).
	/// RevertLeftToRightInteractionArea turns that back into (-50, 120).
	/// </summary>
	public override void RevertRightToLeftInteractionArea()
	{
		float offsetMinCurX = InteractionArea.offsetMin.x;
		float offsetMaxCurX = InteractionArea.offsetMax.x;
		InteractionArea.offsetMin = new Vector2(0f - offsetMaxCurX, InteractionArea.offsetMin.y);
		InteractionArea.offsetMax = new Vector2(offsetMinCurX, InteractionArea.offsetMax.y);
	}

	/// <summary>
	/// Maps (min, max) to (max, -min), the exact inverse of RevertRightToLeftInteractionArea.
	/// </summary>
	public override void RevertLeftToRightInteractionArea()
	{
		float offsetMinCurX = InteractionArea.offsetMin.x;
		float offsetMaxCurX = InteractionArea.offsetMax.x;
		InteractionArea.offsetMin = new Vector2(offsetMaxCurX, InteractionArea.offsetMin.y);
		InteractionArea.offsetMax = new Vector2(0f - offsetMinCurX, InteractionArea.offsetMax.y);
	}

	/// <summary>
	/// Anchors are left as they are; only the position and interaction area change. Long and short
	/// gives (182.5, 142) and long alone gives (432, 142). Short alone gives (-432, 142), and
	/// neither gives (-182.5, 142). Turning short on applies the right-to-left flip and turning it
	/// off applies the inverse, so the flips stay balanced only if every change of the short flag
	/// goes through here.
	/// </summary>
	public override void ShortRevert()
	{
		_isShortReverted = !_isShortReverted;
		if (_isLongReverted)
		{
			if (_isShortReverted)
			{
				_rectTransform.anchoredPosition = new Vector2(0f - _defaultPosition.x, _defaultPosition.y);
				RevertRightToLeftInteractionArea();
				return;
			}
			_rectTransform.anchoredPosition = new Vector2(0f - _revertedPosition.x, _revertedPosition.y);
			RevertLeftToRightInteractionArea();
		}
		else if (_isShortReverted)
		{
			_rectTransform.anchoredPosition = _revertedPosition;
			RevertRightToLeftInteractionArea();
		}
		else
		{
			_rectTransform.anchoredPosition = _defaultPosition;
			RevertLeftToRightInteractionArea();
		}
	}

	/// <summary>
	/// Unlike ShortRevert, this resets the touch area first and then flips it only when the short
	/// flag is set, so repeated calls give the same result.
	/// </summary>
	public override void UpdatePosition(bool isLongReverted, bool isShortReverted)
	{
		_isLongReverted = isLongReverted;
		_isShortReverted = isShortReverted;
		ResetInteractionAreaPosition();
		// Long-reverted puts the button on the left anchors with x negated: short gives (182.5,
		// 142), otherwise (432, 142).
		if (_isLongReverted)
		{
			_rectTransform.anchorMin = LeftAnchorMin;
			_rectTransform.anchorMax = LeftAnchorMax;
			if (_isShortReverted)
			{
				_rectTransform.anchoredPosition = new Vector2(0f - _defaultPosition.x, _defaultPosition.y);
				RevertRightToLeftInteractionArea();
			}
			else
			{
				_rectTransform.anchoredPosition = new Vector2(0f - _revertedPosition.x, _revertedPosition.y);
			}
		}
		else
		{
			_rectTransform.anchorMin = RightAnchorMin;
			_rectTransform.anchorMax = RightAnchorMax;
			if (_isShortReverted)
			{
				_rectTransform.anchoredPosition = new Vector2(_revertedPosition.x, _revertedPosition.y);
				RevertRightToLeftInteractionArea();
			}
			else
			{
				_rectTransform.anchoredPosition = new Vector2(_defaultPosition.x, _defaultPosition.y);
			}
		}
	}
}
