using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tutorial step with no click areas that highlights the gold display with a short text about
/// gold. Its pointer layout is the same as in the diamond step.
/// </summary>
public class ShowGoldPanelStep : TutorialStep
{
    public ShowGoldPanelStep()
    {
        clickDetectorDatas = new List<TutorialClickDetectorData>();

        string tutorialText = "<color=#f8bc4d>Gold</color> is spent on character upgrades.";

        SetTutorialText(tutorialText);

        rectData = new RectData()
        {
            AnchorMin = new Vector2(0.1635703f, 0.6239352f),
            AnchorMax = new Vector2(0.4262526f, 0.874213f)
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
