/*
 * Base for positioned UI elements built on a cached RectTransform. Most virtual methods are empty
 * hooks that subclasses override for animation, layout and panel handling. The concrete helpers
 * write anchors, position and size straight to the RectTransform. Init must run first so the
 * transform is cached and _animationTime is 0.25 s. The anchor setters skip silently before then,
 * GetRect fetches the transform lazily, and the size setters and ChangeRatioTo43 need it already
 * cached. Position43 and Scale43 hold the layout that UIScaler applies on narrow screens.
 */
using UnityEngine;

public class UIObject : MonoBehaviour
{
	[HideInInspector]
	public RectTransform _rectTransform;
	[HideInInspector]
	public float _threshold;
	[HideInInspector]
	public float _animationTime;
	[HideInInspector]
	public float _subAnimationTime;
	[HideInInspector]
	public Vector2 _activatedCoordinate;
	[HideInInspector]
	public Vector2 _deactivtedCoordinate;
	[HideInInspector]
	public Vector2 Position43;
	[HideInInspector]
	public Vector2 Scale43;
	protected Vector2 referenceSize;

	public virtual void Init()
	{
		_animationTime = 0.25f;
		_rectTransform = GetComponent<RectTransform>();
	}

	public virtual void PlayActivateAnimation()
	{
	}

	public virtual void PlayActivateAnimation(float delay)
	{
	}

	public virtual void PlayDeactivateAnimation()
	{
	}

	public virtual void PlayDeactivateAnimation(float delay)
	{
	}

	public virtual void PlaySelectionAnimation()
	{
	}

	public virtual void PlayUnselectAnimation()
	{
	}

	/// <summary>
	/// Replaces the current size and anchored position with the stored 4:3 layout; it does not
	/// scale from the current values.
	/// </summary>
	public virtual void ChangeRatioTo43()
	{
		_rectTransform.sizeDelta = Scale43;
		_rectTransform.anchoredPosition = Position43;
	}

	public virtual void ApplyHeight(float height)
	{
	}

	public virtual void ApplyWidth(float width)
	{
	}

	public virtual void CalculateCoordinates()
	{
	}

	public virtual void CalculateCoordinates(float canvasWidth)
	{
	}

	public virtual void CalculateCoordinates(Vector2 screenSize)
	{
	}

	public virtual void SetPosition(float width)
	{
	}

	public void SetAnchorMax(Vector2 anchorMax)
	{
		if (_rectTransform != null)
		{
			_rectTransform.anchorMax = anchorMax;
		}
	}

	public void SetAnchorMin(Vector2 anchorMin)
	{
		if (_rectTransform != null)
		{
			_rectTransform.anchorMin = anchorMin;
		}
	}

	public void SetAnchoredPosition(Vector2 position)
	{
		if (_rectTransform != null)
		{
			_rectTransform.anchoredPosition = position;
		}
	}

	/// <summary>
	/// Unlike the other helpers, this caches the component itself if Init has not run yet.
	/// </summary>
	public RectTransform GetRect()
	{
		if (_rectTransform == null)
		{
			_rectTransform = GetComponent<RectTransform>();
		}
		return _rectTransform;
	}

	public virtual void CalculateSize(Vector2 screenSize)
	{
	}

	public virtual void StartIdleAnimation()
	{
	}

	public virtual void StopIdleAnimation()
	{
	}

	public virtual void SetParentPanelManager(PanelManager manager)
	{
	}

	public virtual void ApplyPanelSettings(EMenu menu)
	{
	}

	public virtual void PlaceThroughScreenSize(Vector2 screenSize)
	{
	}

	/// <summary>
	/// With preserveAspect the height follows the width's ratio change: a 200x100 rect set to width
	/// 300 becomes 300x150. The current width must be nonzero, since it is the divisor.
	/// </summary>
	public void SetWidth(float width, bool preserveAspect)
	{
		if (preserveAspect)
		{
			float y = _rectTransform.sizeDelta.y;
			float x = _rectTransform.sizeDelta.x;
			float scaledHeight = y * width / x;
			_rectTransform.sizeDelta = new Vector2(width, scaledHeight);
		}
		else
		{
			_rectTransform.sizeDelta = new Vector2(width, _rectTransform.sizeDelta.y);
		}
	}

	/// <summary>
	/// Mirror of SetWidth: a 200x100 rect set to height 50 with preserveAspect becomes 100x50. The
	/// current height must be nonzero.
	/// </summary>
	public void SetHeight(float height, bool preserveAspect)
	{
		if (preserveAspect)
		{
			float y = _rectTransform.sizeDelta.y;
			float x = _rectTransform.sizeDelta.x;
			float scaledWidth = x * height / y;
			_rectTransform.sizeDelta = new Vector2(scaledWidth, height);
		}
		else
		{
			_rectTransform.sizeDelta = new Vector2(_rectTransform.sizeDelta.x, height);
		}
	}

	public void SetSizeDelta(Vector2 size)
	{
		_rectTransform.sizeDelta = size;
	}
}
