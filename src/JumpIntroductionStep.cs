/*
 * In-game car step that tells the player to tap the jump button, with a highlight on the right
 * side and a pointer anchored to the bottom-right corner.
 */
using System.Collections.Generic;
using UnityEngine;

public class JumpIntroductionStep : TutorialStep
{
    public JumpIntroductionStep()
    {
        // SetTutorialStep skips the tutorial rectangle and the next-step button for in-game
        // modules, so with this empty list that method applies none of this step's text or rects.
        clickDetectorDatas = new List<TutorialClickDetectorData>();

        string tutorialText = "<color=#f8bc4d>JUMP/CLIMB</color> \n Push this button to JUMP, and push rapidly to climb vertical obstacles.";

        SetTutorialText(tutorialText);

        rectData = new RectData()
        {
            AnchorMin = new Vector2(0.5972396f, 0.2473148f),
            AnchorMax = new Vector2(0.9873438f, 0.6091667f)
        };

        pointerRectData = new RectData()
        {
            AnchorMin = new Vector2(1.0f, 0.0f),
            AnchorMax = new Vector2(1.0f, 0.0f),
            RectPosition = new Vector2(-158f, -6),
            RectSize = new Vector2(56.5f, 56.5f),
            Rotation = 0
        };
    }
}
