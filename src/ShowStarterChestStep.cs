using System.Collections.Generic;

/// <summary>
/// The first starter chest step: it shows the chest prompt and maps taps on the chest to OpenChest.
/// The first such action activates the chest's loot timer. Its click area, highlight and pointer
/// match OpenStarterChestStep, so the second step appears in the same place.
/// </summary>
public class ShowStarterChestStep : TutorialStep
{
    public ShowStarterChestStep()
    {
        // The click area is set with anchors only, as fractions of the parent, around the chest in
        // the slots panel.
        clickDetectorDatas = new List<TutorialClickDetectorData>()
        {
            new TutorialClickDetectorData(
                 new RectData()
                 {
                     AnchorMax = new UnityEngine.Vector2(0.69649214f, 0.87538904f),
                     AnchorMin = new UnityEngine.Vector2(0.5494453f, 0.52683336f)
                 },
                 TutorialActionType.OpenChest),
        };

        string tutorialText = "<color=#7B7960>You are rewarded a Chest. Tap to activate the loot timer.</color>";
        SetTutorialText(tutorialText);

        rectData = new RectData()
        {
            AnchorMin = new UnityEngine.Vector2(0.2379193f, 0.4290741f),
            AnchorMax = new UnityEngine.Vector2(0.5792994f, 0.7561111f)
        };

        // The pointer is pinned to the highlight's top-right corner, offset by RectPosition and
        // turned 90 degrees.
        pointerRectData = new RectData()
        {
            AnchorMin = new UnityEngine.Vector2(1f, 1f),
            AnchorMax = new UnityEngine.Vector2(1f, 1f),
            RectPosition = new UnityEngine.Vector2(19f, -75.3f),
            RectSize = new UnityEngine.Vector2(56.5f, 56.5f),
            Rotation = 90f
        };
    }
}
