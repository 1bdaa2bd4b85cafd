/*
 * A tutorial step with no click areas that highlights an area near the top of the screen, shows
 * the come-back-for-rewards message, and pins the pointer to the highlight's top-left corner,
 * turned 180 degrees.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Each 12 hours
/// </summary>
public class ShowDailyRewardPanelStep : TutorialStep
{
    public ShowDailyRewardPanelStep()
    {
        clickDetectorDatas = new List<TutorialClickDetectorData>();

        string tutorialText = "<color=#7B7960>Come back every 12 hours to collect your free rewards!</color>";
        SetTutorialText(tutorialText);

        // RectSize is given here along with the anchors; the tutorial rect applies it as its size
        // delta on top of the anchored span.
        rectData = new RectData()
        {
            AnchorMin = new Vector2(0.429327f, 0.7780862f),
            AnchorMax = new Vector2(0.6956035f, 0.847525f),
            RectSize = new Vector2(70f, 70f)
        };

        pointerRectData = new RectData()
        {
            AnchorMin = new Vector2(0f, 1f),
            AnchorMax = new Vector2(0f, 1f),
            RectPosition = new Vector2(35f, 5f),
            RectSize = new Vector2(35.5f, 35.5f),
            Rotation = 180f
        };
    }
}
