/*
 * Tutorial module for the car game mode with a single jump step. It records itself as completed
 * when the game finishes, not when the manager completes it.
 */
using DG.Tweening;
using UnityEngine;

public class CarModuleTutorialModule : TutorialModule
{
    public CarModuleTutorialModule(TutorialManager manager)
    {
        tutorialManager = manager;
        tutorialModuleType = EMenu.carInGame;
        EventManager.OnGameFinished += EventManager_OnGameFinished;
    }

    public override void Setup(Vector2 screenSize)
    {
        tutorialSteps = new TutorialStep[]{
            new JumpIntroductionStep(),
        };
    }

    /// <summary>
    /// Left empty, so the manager's completion coroutine records nothing for this module; recording
    /// waits for the game-finished event.
    /// </summary>
    public override void Complete()
    {
    }

    private void EventManager_OnGameFinished()
    {
        // The handler removes itself after recording, so only the first finish counts; OnDestroy
        // removes it if no finish ever came.
        base.Complete();
        EventManager.OnGameFinished -= EventManager_OnGameFinished;
    }

    public override void OnDestroy()
    { 
        EventManager.OnGameFinished -= EventManager_OnGameFinished;
    }
}
