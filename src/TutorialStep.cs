/*
 * Data for one tutorial step: message text, highlight RectData, pointer RectData, a
 * panel-visibility flag and click-detector data. Subclasses fill these in their constructors. The
 * manager reads clickDetectorDatas to choose between spawning detectors and showing the next-step
 * button.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TutorialStep
{
    public List<TutorialClickDetectorData> clickDetectorDatas;

    private string tutorialText;
    protected RectData rectData;
    protected RectData pointerRectData;
    /// <summary>
    /// Visible by default; only SetTutorialRectVisibility changes it.
    /// </summary>
    private bool isPanelVisible = true;


    public void SetTutorialText(string text)
    {
        tutorialText = text;
    }

    public string GetTutorialText()
    {
        return tutorialText;
    }

    public void SetTutorialRectVisibility(bool isVisible)
    {
        isPanelVisible = isVisible;
    }

    public bool GetTutorialRectVisibility()
    {
        return isPanelVisible;
    }

    /// <summary>
    /// These getters read rectData, so a subclass must assign it before any of them is called.
    /// </summary>
    public Vector2 GetAnchoredPosition()
    {
        return rectData.RectPosition;
    }

    public Vector2 GetRectSize()
    {
        return rectData.RectSize;
    }

    public Vector2 GetAnchorMax()
    {
        return rectData.AnchorMax;
    }

    public Vector2 GetAnchorMin()
    {
        return rectData.AnchorMin;
    }

    public RectData GetPointerRectData()
    {
        return pointerRectData;
    }
}
