/*
 * A button that can sit at the bottom-right or bottom-left of its parent and switch between two
 * horizontal offsets. Two flags choose the placement: the long flag selects the left anchor with a
 * mirrored x, and the short flag swaps the default and reverted offsets. Init must run first to
 * cache the RectTransform and set the anchors. Subclasses fill in the positions and the
 * interaction area defaults.
 */
using UnityEngine;

public class UIButton : MonoBehaviour
{
    [HideInInspector]
    public Vector2 RightAnchorMin;
    [HideInInspector]
    public Vector2 RightAnchorMax;
    [HideInInspector]
    public Vector2 LeftAnchorMin;
    [HideInInspector]
    public Vector2 LeftAnchorMax;
    [HideInInspector]
    public Vector2 _defaultPosition;
    [HideInInspector]
    public Vector2 _revertedPosition;
    [HideInInspector]
    public Vector2 _defaultOffsetMinInteractionArea;
    [HideInInspector]
    public Vector2 _defaultOffsetMaxInteractionArea;
    public bool _isShortReverted;
    public bool _isLongReverted;
    public RectTransform _rectTransform;
    public RectTransform InteractionArea;

    public virtual void Init()
    {
        _rectTransform = GetComponent<RectTransform>();
        // The right anchors are the bottom-right corner (1, 0), and the left anchors are the
        // bottom-left corner (0, 0).
        RightAnchorMin = new Vector2(1, 0);
        RightAnchorMax = new Vector2(1, 0);
        LeftAnchorMin = new Vector2(0, 0);
        LeftAnchorMax = new Vector2(0, 0);
    }

    public virtual void ShortRevert()
    {

    }

    /// <summary>
    /// Toggles the long flag, then places the button from both flags. On the left side the offsets
    /// cross over: without a short revert it uses the mirrored reverted x, and with one it uses the
    /// mirrored default x. With default (-432, 142) and reverted (-182.5, 142), long alone gives x
    /// 182.5 from the left edge, and both flags give 432.
    /// </summary>
    public virtual void LongRevert()
    {
        _isLongReverted = !_isLongReverted;
        if (_isLongReverted)
        {
            _rectTransform.anchorMin = LeftAnchorMin;
            _rectTransform.anchorMax = LeftAnchorMax;

            if (_isShortReverted)
            {
                _rectTransform.anchoredPosition = new Vector2(-_defaultPosition.x, _defaultPosition.y);
            }
            else
            {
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
            }
            else
            {
                _rectTransform.anchoredPosition = new Vector2(_defaultPosition.x, _defaultPosition.y);
            }
        }
    }

    /// <summary>
    /// Applies the given flags directly, using the same placement table as LongRevert, so a saved
    /// state can be restored without toggling.
    /// </summary>
    public virtual void UpdatePosition(bool isLongReverted, bool isShortReverted)
    {
        _isLongReverted = isLongReverted;
        _isShortReverted = isShortReverted;
        if (_isLongReverted)
        {
            _rectTransform.anchorMin = LeftAnchorMin;
            _rectTransform.anchorMax = LeftAnchorMax;

            if (_isShortReverted)
            {
                _rectTransform.anchoredPosition = new Vector2(-_defaultPosition.x, _defaultPosition.y);
            }
            else
            {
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
            }
            else
            {
                _rectTransform.anchoredPosition = new Vector2(_defaultPosition.x, _defaultPosition.y);
            }
        }
    }

    /// <summary>
    /// Clears both flags and returns the button to the right anchor at its default offset.
    /// </summary>
    public virtual void SetDefaultPosition()
    {
        _isLongReverted = false;
        _isShortReverted = false;
        _rectTransform.anchorMax = RightAnchorMax;
        _rectTransform.anchorMin = RightAnchorMin;
        _rectTransform.anchoredPosition = _defaultPosition;
    }

    public virtual void RevertRightToLeftInteractionArea()
    {

    }

    public virtual void RevertLeftToRightInteractionArea()
    {

    }

    public virtual void ResetInteractionAreaPosition()
    {
        InteractionArea.offsetMin = _defaultOffsetMinInteractionArea;
        InteractionArea.offsetMax = _defaultOffsetMaxInteractionArea;
    }
}
