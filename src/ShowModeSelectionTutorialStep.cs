/*
 * The mode selection tutorial step: it defines three click areas across the middle of the screen
 * for run, car and the rope tooltip, each sending its own action to the manager. Its highlight
 * rect is hidden, so only the click areas matter for this step, though the rect and pointer data
 * are still set.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowModeSelectionTutorialStep : TutorialStep
{
    public ShowModeSelectionTutorialStep(Vector2 screenSize)
    {
        // Anchors are fractions of the parent; the three areas share the same vertical band and
        // differ by horizontal position, and the rope area is given a wider size of 700.
        clickDetectorDatas = new List<TutorialClickDetectorData>()
        {
            new TutorialClickDetectorData(
                new RectData()
                {
                    AnchorMin = new Vector2(0.108419485f, 0.35301912f),
                    AnchorMax = new Vector2(0.23074308f, 0.7061808f),
                    RectSize = new Vector2(300f, 300f)
                },
                TutorialActionType.ModeSelectRun),

            new TutorialClickDetectorData(
                new RectData()
                {
                    AnchorMin = new Vector2(0.4320424f, 0.35301912f),
                    AnchorMax = new Vector2(0.5679575f, 0.7061808f),
                    RectSize = new Vector2(300f, 300f)
                },
                TutorialActionType.ModeSelectCar),

            new TutorialClickDetectorData(
                new RectData()
                {
                    AnchorMin = new Vector2(0.8320424f, 0.35301912f),
                    AnchorMax = new Vector2(0.9679575f, 0.70660806f),
                    RectSize = new Vector2(700f, 300f)
                },
                TutorialActionType.ShowRopeTooltip)
        };

        // A hidden step makes the tutorial rect set its object inactive, which hides the text and
        // pointer with it.
        SetTutorialRectVisibility(false);

        rectData = new RectData()
        {
            AnchorMin = new Vector2(0.02403168f, 0.05625f),
            AnchorMax = new Vector2(0.9657571f, 0.229375f)
        };

        pointerRectData = new RectData()
        {
            AnchorMin = new Vector2(0f, 1f),
            AnchorMax = new Vector2(0f, 1f),
            RectPosition = new Vector2(0f, 0f),
            RectSize = new Vector2(56.5f, 56.5f),
            Rotation = 180f
        };
    }
}
