/*
 * Pairs a target rectangle with the action a tap reports; both are set once in the constructor and
 * read by the click detector's SetData.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TutorialClickDetectorData
{
    private TutorialActionType tutorialActionType;
    private RectData rectData;

    public TutorialClickDetectorData(RectData rectData, TutorialActionType tutorialActionType)
    {
        this.rectData = rectData;
        this.tutorialActionType = tutorialActionType;
    }

    public RectData GetRectData()
    {
        return rectData;
    }

    public TutorialActionType GetActionType()
    {
        return tutorialActionType;
    }
}
