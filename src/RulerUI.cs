/*
 * Holds the ruler's background and the start and end points that bound its span; the width is
 * world start x minus end x.
 */
using UnityEngine;

public class RulerUI : MonoBehaviour
{
	public Transform RulerBGImage;
	public RectTransform UIStartPosition;
	public RectTransform UIEndPosition;

	
	public float GetRulerUIWidth()
	{
		return UIStartPosition.position.x - UIEndPosition.position.x;
	}
}
