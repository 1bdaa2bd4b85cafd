using UnityEngine;

/// <summary>
/// The menu's background image: it is stretched over the whole canvas behind the panels.
/// </summary>
public class BackgroundImageUI : MonoBehaviour
{
    public void Init()
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        rectTransform.anchorMin = Vector2.zero;
        rectTransform.anchorMax = Vector2.one;
        rectTransform.anchoredPosition = Vector2.zero;
        rectTransform.sizeDelta = Vector2.zero;
    }
}
