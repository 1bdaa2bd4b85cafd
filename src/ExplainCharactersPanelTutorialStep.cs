/*
 * Tutorial step that explains the characters panel, with a rich-text message, a highlight area
 * given by anchors and a negative size, and a pointer placed from the bottom-left corner.
 */
using System.Collections.Generic;
using UnityEngine;


public class ExplainCharactersPanelTutorialStep : TutorialStep
{
    public ExplainCharactersPanelTutorialStep()
    {
        // Left empty, so SetTutorialStep shows the next-step button instead of spawning click
        // detectors.
        clickDetectorDatas = new List<TutorialClickDetectorData>();
        string tutorialText = "<color=#7B7960>These are your characters.\n Each character has different masteries.\n Win races to complete new characters and upgrade them!</color>";
        SetTutorialText(tutorialText);


        rectData = new RectData()
        {
            AnchorMin = new Vector2(0.017941175f, 0.14123379f),
            AnchorMax = new Vector2(0.5437213f, 0.45345137f),
            RectSize = new Vector2(-100, -100)
        };

        pointerRectData = new RectData()
        {
            AnchorMin = new Vector2(0.0f, 0.0f),
            AnchorMax = new Vector2(0.0f, 0.0f),
            RectPosition = new Vector2(50, -6),
            RectSize = new Vector2(56.5f, 56.5f),
            Rotation = 0
        };
    }
}
