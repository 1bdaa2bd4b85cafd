/*
 * Stacks a set of child rects vertically inside this area and lets its power-up icon containers
 * agree on a common icon count and width. Init sets the gap, clears the width and height lists,
 * initialises the rects and then places them. CheckIconWith fills the width list, and
 * ResetContainers clears both lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerUpsAreaRect : UIObject
{
    public PowerUpIconContainer[] IconContainers;
    public UIObject[] Rects;
    float spaceBetweenRects;
    [SerializeField] List<float> commonRectWidths;
    [SerializeField] List<float> commonRectHeights;

    public override void Init()
    {
        base.Init();
        spaceBetweenRects = 21f;
        commonRectHeights = new List<float>();
        commonRectWidths = new List<float>();
        InitRects();
        PlaceRects();
    }

    void InitRects()
    {
        for(int i = 0; i < Rects.Length; i++)
        {
            Rects[i].Init();
        }
    }

    void PlaceRects()
    {
        float height = CalculateRectHeight();
        float width = _rectTransform.rect.width;

        for (int i = 0; i < Rects.Length; i++)
        {
            Rects[i].SetHeight(height, false);
            Rects[i].SetWidth(width, false);
        }

        // Rects run from the top down. The first is centered half a rect below the anchor, and
        // each next one sits a rect height plus a 21-unit gap lower.
        float pos = -Rects[0]._rectTransform.sizeDelta.y / 2;

        for (int i = 0; i < Rects.Length; i++)
        {
            Rects[i]._rectTransform.anchoredPosition = new Vector2(0, pos);
            pos -= (spaceBetweenRects + height);
        }
    }

    float CalculateRectHeight()
    {
        int rectCount = Rects.Length;
        float spaces = (rectCount - 1) * spaceBetweenRects;
        // Divides by 3 whatever the rect count, so three rects fill the area exactly. Height 600
        // gives (600 - 42) / 3 = 186.
        float height = (_rectTransform.rect.height - spaces) / 3f;

        return height;
    }

    /// <summary>
    /// Records a width and returns the smallest one recorded since the last reset. Widths 80, then
    /// 60, then 70 return 80, 60 and 60.
    /// </summary>
    public float CheckIconWith(float estimatedIconWidth)
    {
        commonRectWidths.Add(estimatedIconWidth);
        float minValue = float.MaxValue;

        for (int i = 0; i < commonRectWidths.Count; i++)
        {
            if (minValue > commonRectWidths[i])
            {
                minValue = commonRectWidths[i];
            }
        }
        return minValue;
    }

    public void ResetContainers()
    {
        commonRectWidths = new List<float>();
        commonRectHeights = new List<float>();
    }

    /// <summary>
    /// Returns the largest of count and every container's icon count.
    /// </summary>
    public int GetIconCount(int count)
    {
        for (int i = 0; i < IconContainers.Length; i++)
        {
            if (count < IconContainers[i].GetIconCount())
            {
                count = IconContainers[i].GetIconCount();
            }
        }
        return count;
    }
}
