using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// The hint box that scales in and out and takes its text and layout from each tutorial step.
/// </summary>
public class TutorialRect : UIObject
{
    public TutorialRectPointer Pointer;
    public TextMeshProUGUI TextContainer;

    private Transform tutorialRectTransform;
    private Vector3 activatedScale = new Vector3(1f, 1f, 1f);
    private Vector3 deactivatedScale = new Vector3(0f, 0f, 0f);

    public override void Init()
    {
        base.Init();
        tutorialRectTransform = GetComponent<Transform>();
        // Starts at scale zero, so the box stays hidden until the first step is applied.
        tutorialRectTransform.localScale = deactivatedScale;

        Pointer.Init();
    }

    public override void PlayActivateAnimation()
    {
        tutorialRectTransform.DOScale(activatedScale, _animationTime).SetEase(Ease.InOutElastic);
    }

    public override void PlayDeactivateAnimation()
    {
        tutorialRectTransform.DOScale(deactivatedScale, _animationTime).SetEase(Ease.InOutElastic);
    }

    public void ApplySettings(TutorialStep tutorialStep)
    {
        // Stops any change already running, so a quick step change cannot apply two layouts on top
        // of each other. A step that hid the rect left it inactive, so it is shown again to run the
        // change, which then sets the visibility of the new step.
        StopCoroutine("SettingsAplier");
        gameObject.SetActive(true);
        StartCoroutine("SettingsAplier", tutorialStep);
    }

    private IEnumerator SettingsAplier(TutorialStep tutorialStep)
    {
        PlayDeactivateAnimation();

        // Waits for the shrink animation to end before moving the box, so the jump to the new
        // place is not seen.
        yield return new WaitForSeconds(_animationTime);

        // A step with a hidden rect still gets its pointer updated, but the whole object is
        // inactive, which hides the pointer child with it, until the next step shows it again.
        gameObject.SetActive(tutorialStep.GetTutorialRectVisibility());

        TextContainer.text = tutorialStep.GetTutorialText();
        SetAnchorMax(tutorialStep.GetAnchorMax());
        SetAnchorMin(tutorialStep.GetAnchorMin());
        SetAnchoredPosition(tutorialStep.GetAnchoredPosition());
        SetSizeDelta(tutorialStep.GetRectSize());

        Pointer.SetRectData(tutorialStep.GetPointerRectData());

        PlayActivateAnimation();
    }

    public void ModuleCompleted()
    {
        PlayDeactivateAnimation();
    }
}
