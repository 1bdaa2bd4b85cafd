/*
 * A tutorial step with no click areas that highlights the diamond display on the upper left with a
 * short text about what diamonds buy. The pointer is pinned to the highlight's top-left corner and
 * turned 180 degrees.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowDiamondPanelStep : TutorialStep
{
    public ShowDiamondPanelStep()
    {
        clickDetectorDatas = new List<TutorialClickDetectorData>();

        string tutorialText = "<color=#5ab5ea>Diamonds</color> are spent on opening reward chests instantly.";

        SetTutorialText(tutorialText);

        // Same height band as the gold step, shifted left by about 0.156 of the width.
        rectData = new RectData()
        {
            AnchorMin = new Vector2(0.007320319f, 0.6239352f),
            AnchorMax = new Vector2(0.2700026f, 0.874213f)
        };

        pointerRectData = new RectData()
        {
            AnchorMin = new Vector2(0f, 1f),
            AnchorMax = new Vector2(0f, 1f),
            RectPosition = new Vector2(176.1f, 17f),
            RectSize = new Vector2(56.5f, 56.5f),
            Rotation = 180f
        };
    }
}
