using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An in-game step with no click areas that highlights the lower left button area with text about
/// special powers. The pointer is pinned to the highlight's bottom-left corner, moved right by
/// 162.3 units and not rotated.
/// </summary>
public class SpecialPowerIntroductionStep : TutorialStep
{
    public SpecialPowerIntroductionStep()
    {
        clickDetectorDatas = new List<TutorialClickDetectorData>();

        string tutorialText = "<color=#f8bc4d>SPECIAL POWER</color> \n This button activates your special powers. \n They are critical to gain advantage over your opponents.";
        SetTutorialText(tutorialText);

        rectData = new RectData()
        {
            AnchorMin = new Vector2(0.01830732f, 0.2473148f),
            AnchorMax = new Vector2(0.5548177f, 0.6091667f)
        };

        // Both anchors sit at the bottom-left corner, so RectPosition is an offset from that
        // corner.
        pointerRectData = new RectData()
        {
            AnchorMin = new Vector2(0f, 0f),
            AnchorMax = new Vector2(0f, 0f),
            RectPosition = new Vector2(162.3f, -6f),
            RectSize = new Vector2(56.5f, 56.5f),
            Rotation = 0f
        };
    }
}
