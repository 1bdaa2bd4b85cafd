/*
 * The second starter chest step: it shows the prompt to open the chest with diamonds, with the
 * same click area and highlight as ShowStarterChestStep. A tap here is the second OpenChest
 * action, which the menu tutorial manager turns into a diamond purchase.
 */
using System.Collections.Generic;
using UnityEngine;

public class OpenStarterChestStep : TutorialStep
{
    public OpenStarterChestStep()
    {
        // The click area is set in anchors only, as fractions of the parent, matching the chest in
        // the slots panel.
        clickDetectorDatas = new List<TutorialClickDetectorData>()
        {
            new TutorialClickDetectorData(
                 new RectData()
                 {
                     AnchorMax = new Vector2(0.69649214f, 0.87538904f),
                     AnchorMin = new Vector2(0.5494453f, 0.52683336f)
                 },
                 TutorialActionType.OpenChest),
        };

        string tutorialText = "<color=#7B7960>Let's open this one with diamonds now. Tap again on the chest!</color>";
        SetTutorialText(tutorialText);

        rectData = new RectData()
        {
            AnchorMin = new Vector2(0.2379193f, 0.4290741f),
            AnchorMax = new Vector2(0.5792994f, 0.7561111f)
        };

        // Both pointer anchors sit at the highlight's top-right corner, so RectPosition offsets it
        // from that corner, rotated 90 degrees.
        pointerRectData = new RectData()
        {
            AnchorMin = new Vector2(1f, 1f),
            AnchorMax = new Vector2(1f, 1f),
            RectPosition = new Vector2(19f, -75.3f),
            RectSize = new Vector2(56.5f, 56.5f),
            Rotation = 90f
        };
    }
}
