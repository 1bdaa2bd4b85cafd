/*
 * A concrete button with fixed default and reverted offsets that also mirrors its interaction area
 * horizontally whenever the short flag changes. The area offsets seen at Init are stored as
 * defaults, so Init must run while the area is in its unmirrored layout. ShortRevert mirrors the
 * current area in place, so it depends on the area matching the previous flag. UpdatePosition
 * starts from the stored defaults instead.
 */
using UnityEngine;

public class UIDownButton : UIButton
{
    public override void Init()
    {
        base.Init();
        _defaultPosition = new Vector2(-432, 142);
        _revertedPosition = new Vector2(-182.5f, 142);
        _defaultOffsetMaxInteractionArea = InteractionArea.offsetMax;
        _defaultOffsetMinInteractionArea = InteractionArea.offsetMin;

    }

    /// <summary>
    /// Unlike the base version, this also restores the interaction area to its stored offsets.
    /// </summary>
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
    /// Swaps the horizontal offsets with negation: a min.x of -10 and max.x of 30 become 30 and 10.
    /// RevertLeftToRightInteractionArea turns 30 and 10 back into -10 and 30, so each method undoes
    /// the other.
    /// </summary>
    public override void RevertRightToLeftInteractionArea()
    {
        float offsetMinCurX = InteractionArea.offsetMin.x;
        float offsetMaxCurX = InteractionArea.offsetMax.x;

        InteractionArea.offsetMin = new Vector2(offsetMaxCurX, InteractionArea.offsetMin.y);
        InteractionArea.offsetMax = new Vector2(-offsetMinCurX, InteractionArea.offsetMax.y);
    }

    public override void RevertLeftToRightInteractionArea()
    {
        float offsetMinCurX = InteractionArea.offsetMin.x;
        float offsetMaxCurX = InteractionArea.offsetMax.x;

        InteractionArea.offsetMin = new Vector2(-offsetMaxCurX, InteractionArea.offsetMin.y);
        InteractionArea.offsetMax = new Vector2(offsetMinCurX, InteractionArea.offsetMax.y);
    }

    public override void ShortRevert()
    {
        // When the short flag becomes set, the area is mirrored one way; when it is cleared, the
        // area is mirrored back. This holds on either side.
        _isShortReverted = !_isShortReverted;
        if (_isLongReverted)
        {
            if (_isShortReverted)
            {
                _rectTransform.anchoredPosition = new Vector2(-_defaultPosition.x, _defaultPosition.y);
                RevertRightToLeftInteractionArea();
            }
            else
            {
                _rectTransform.anchoredPosition = new Vector2(-_revertedPosition.x, _revertedPosition.y);
                RevertLeftToRightInteractionArea();
            }
        }
        else
        {
            if (_isShortReverted)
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
    }

    public override void UpdatePosition(bool isLongReverted, bool isShortReverted)
    {
        _isLongReverted = isLongReverted;
        _isShortReverted = isShortReverted;
        ResetInteractionAreaPosition();
        // Only states with the short flag set get a mirrored area. The other states keep the reset
        // defaults.
        if (_isLongReverted)
        {
            _rectTransform.anchorMin = LeftAnchorMin;
            _rectTransform.anchorMax = LeftAnchorMax;

            if (_isShortReverted)
            {
                _rectTransform.anchoredPosition = new Vector2(-_defaultPosition.x, _defaultPosition.y);
                // The area is reset above before being mirrored, so repeated calls give the same
                // result.
                RevertRightToLeftInteractionArea();
            }
            else
            {
                // Long without short uses the mirrored reverted x, which matches the base
                // placement table.
                _rectTransform.anchoredPosition = new Vector2(-_revertedPosition.x, _revertedPosition.y);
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
