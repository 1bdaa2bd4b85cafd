using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An in-game step with no click areas that highlights the lower right button area with slide text.
/// The pointer is pinned to the highlight's bottom-right corner and moved 100 units left.
/// </summary>
public class SlideButtonIntroductionStep : TutorialStep
{
    public SlideButtonIntroductionStep()
    {
        // RopeModeTutorialModule replaces this step's text by index after construction.
        clickDetectorDatas = new List<TutorialClickDetectorData>();

        string tutorialText = "<color=#f8bc4d>SLIDE</color> \n Push this button to SLIDE through below tight spaces.";
        SetTutorialText(tutorialText);

        rectData = new RectData()
        {
            AnchorMin = new Vector2(0.4404688f, 0.2473148f),
            AnchorMax = new Vector2(0.830573f, 0.6091667f)
        };

        pointerRectData = new RectData()
        {
            AnchorMin = new Vector2(1f, 0f),
            AnchorMax = new Vector2(1f, 0f),
            RectPosition = new Vector2(-100f, -6f),
            RectSize = new Vector2(56.5f, 56.5f),
            Rotation = 0f
        };
    }
}
