using UnityEngine;

/// <summary>
/// It is used for creating question mark image which is for opponent UI card while waiting opponent.
/// </summary>
public class QuestionMarkUI : MonoBehaviour
{
	/// <summary>
	/// _height is never set in this class, so GetHeight returns a zero vector.
	/// </summary>
	private Vector3 _height;
	[SerializeField] private RectTransform _rectTransform;
	[SerializeField] private RectTransform _prevRectTransform;

	public void Init()
	{
		_rectTransform = GetComponent<RectTransform>();
	}

	public void SetPrevRect(RectTransform prevRect)
	{
		_prevRectTransform = prevRect;
	}

	public RectTransform GetRect()
	{
		return _rectTransform;
	}

	public Vector3 GetHeight()
	{
		return _height;
	}

	public RectTransform GetPrevRect()
	{
		return _prevRectTransform;
	}
}
