/*
 * Abstract base for tutorial panels. A subclass fills tutorialModules in SetupModules.
 * StartTutorial picks the module for a menu and shows its first step, and ContinueTutorial shows
 * the next step or completes the module. SetTutorialStep either sets up the tutorial rectangle and
 * next-step button, or spawns click detectors whose taps go to TutorialActionSetted. Completion
 * shrinks the hands and records the module, then after a delay returns the detectors to the pool
 * and hides the canvas.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The pool is fetched with GetComponent, so this attribute makes sure it exists on the same
/// object.
/// </summary>
[RequireComponent(typeof(TutorialClickDetectorPool))]
public abstract class TutorialManager : PanelManager
{
    public TutorialRect TutorialRectangle;
    public Button NextStepButton;
    public GameObject CommonButtonObject;
    /// <summary>
    /// Hands are paired with click detectors by index; the play menu uses ModeSelectionHands and
    /// every other menu uses MainMenuHands.
    /// </summary>
    public List<RectTransform> ModeSelectionHands;
    public List<RectTransform> MainMenuHands;

    protected List<TutorialClickDetector> tutorialClickDetectors;
    protected TutorialClickDetectorPool clickDetectorPool;
    protected Dictionary<EMenu, TutorialModule> tutorialModules;
    protected TutorialModule currentTutorialModule;
    protected bool isTutorialCompleted;
    protected int tapCount;

    protected abstract void SetupModules(Vector2 screenSize);

    public abstract void TutorialActionSetted(TutorialActionType tutorialActionType);

    public void StartTutorial(EMenu menu)
    {
        // A menu without a module only hides the canvas. Otherwise the detector list is reset and
        // the module's next step is shown.
        if (tutorialModules.ContainsKey(menu))
        {
            if(menu == EMenu.play && CommonButtonObject != null)
            {
                CommonButtonObject.SetActive(false);
            }
            else if (CommonButtonObject != null)
            {
                CommonButtonObject.SetActive(true);
            }
            _canvas.enabled = true;
            tutorialClickDetectors = new List<TutorialClickDetector>();
            currentTutorialModule = GetTutorialModule(menu);
            // GetActiveTutorialStep advances the module's counter, so starting the same module
            // again carries on where it stopped; the module must still have a step left.
            SetTutorialStep(currentTutorialModule.GetActiveTutorialStep());
        }
        else
        {
            _canvas.enabled = false;
        }
    }

    private void OnDestroy()
    {
        // Lets each module drop its own event subscriptions.
        foreach(var module in tutorialModules)
        {
            module.Value.OnDestroy();
        }
    }

    public void ContinueTutorial()
    {
        // Example with two steps: StartTutorial shows step 0 and the counter becomes 1. The first
        // call here shows step 1 and the counter becomes 2. The next call finds IsCompleted true
        // and completes the module.
        if (!currentTutorialModule.IsCompleted())
        {
            SetTutorialStep(currentTutorialModule.GetActiveTutorialStep());
        }
        else
        {
            CompleteTutorialModule();
        }
    }

    private void FinishTutorial()
    {
        isTutorialCompleted = true;
    }

    private TutorialModule GetTutorialModule(EMenu menu)
    {
        if (tutorialModules.ContainsKey(menu))
        {
            return tutorialModules[menu];
        }
        else
        {
            return null;
        }
    }

    public void SetTutorialStep(TutorialStep tutorialStep)
    {
        if (tutorialStep != null)
        {
            // In-game modules (run, car, rope) skip the rectangle and the next-step button; game
            // events advance their steps instead.
            if (currentTutorialModule.GetCurrentTutorialModule() != EMenu.runInGame && currentTutorialModule.GetCurrentTutorialModule() != EMenu.carInGame && currentTutorialModule.GetCurrentTutorialModule() != EMenu.ropeInGame)
            { 
                TutorialRectangle.ApplySettings(tutorialStep);
            }

            // With detectors the user advances by tapping a target, so the next-step button is
            // hidden; without them, and outside in-game modules, the button is shown.
            if (tutorialStep.clickDetectorDatas.Count > 0)
            {
                List<RectTransform> activeHands;

                activeHands = currentTutorialModule.GetCurrentTutorialModule() == EMenu.play ? ModeSelectionHands: MainMenuHands;

                GenerateTutorialClickDetectors(tutorialStep, activeHands);
                NextStepButton.gameObject.SetActive(false);
            }
            else if(currentTutorialModule.GetCurrentTutorialModule() != EMenu.runInGame && currentTutorialModule.GetCurrentTutorialModule() != EMenu.carInGame && currentTutorialModule.GetCurrentTutorialModule() != EMenu.ropeInGame)
            {
                NextStepButton.gameObject.SetActive(true);
            }
        }
    }

    private void GenerateTutorialClickDetectors(TutorialStep tutorialStep, List<RectTransform> hands)
    {
        // i serves as both the stagger order and the hand index, so hands must hold at least as
        // many entries as the step has detector data.
        for (int i = 0; i < tutorialStep.clickDetectorDatas.Count; i++)
        {
            TutorialClickDetector clickDetector = clickDetectorPool.GetClickDetector();
            clickDetector.Init();
            clickDetector.Setup(this);
            clickDetector.transform.SetParent(transform);
            clickDetector.SetData(tutorialStep.clickDetectorDatas[i],i, currentTutorialModule.GetCurrentTutorialModule(), hands[i]);
            tutorialClickDetectors.Add(clickDetector);
        }
    }

    protected void CompleteTutorialModule()
    {
        StartCoroutine("CompleteModuleWithAnimation");
    }

    IEnumerator CompleteModuleWithAnimation()
    {
        // The hands start shrinking before the module is recorded; after _animationTime the
        // detectors are shrunk again and returned to the pool.
        for (int i = 0; i < tutorialClickDetectors.Count; i++)
        {
            tutorialClickDetectors[i].PlayDeactivateAnimation();
        }
        currentTutorialModule.Complete();
        TutorialRectangle.ModuleCompleted();
        // Snapshot of the list, because StartTutorial may replace tutorialClickDetectors during
        // the wait.
        List<TutorialClickDetector> completedDetectors = tutorialClickDetectors;
        yield return new WaitForSeconds(_animationTime);
        for (int i = 0; i < completedDetectors.Count; i++)
        {
            completedDetectors[i].PlayDeactivateAnimation();
            clickDetectorPool.AddClickDetectorToPool(completedDetectors[i]);
        }
        // The list is cleared and the canvas hidden only if no tutorial started during the wait,
        // so a newly started tutorial stays visible.
        if (tutorialClickDetectors == completedDetectors)
        {
            tutorialClickDetectors = new List<TutorialClickDetector>();
            _canvas.enabled = false;
        }
    }
}
