/*
 * Tutorial step that explains tokens, with a rich-text message, a highlight area near the top of
 * the screen, and a pointer anchored to the top-left corner.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExplainTokenMeansTutorialStep : TutorialStep
{
    public ExplainTokenMeansTutorialStep()
    {
        // Empty, so this step is also advanced with the next-step button.
        clickDetectorDatas = new System.Collections.Generic.List<TutorialClickDetectorData>();
        string tutorialText = "<color=#7B7960>Tokens are used for character upgrades. Tap on icons for extra info.</color>";
        SetTutorialText(tutorialText);

        rectData = new RectData()
        {
            AnchorMin = new Vector2(0.3548959f, 0.8059722f),
            AnchorMax = new Vector2(0.921875f, 0.884213f),
        };

        // Of the three steps in these files, this is the only pointer with a rotation other than
        // 0.
        pointerRectData = new RectData()
        {
            AnchorMin = new Vector2(0.0f, 1f),
            AnchorMax = new Vector2(0.0f, 1f),
            RectPosition = new Vector2(174.4f, 11.1f),
            RectSize = new Vector2(32, 32),
            Rotation = 180
        };
    }
}
