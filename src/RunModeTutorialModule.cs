/*
 * The run mode tutorial module: it has a single jump step. Its Complete override is empty, so the
 * base completion runs only when the game finishes, after which the module unsubscribes.
 */
using UnityEngine;

public class RunModeTutorialModule : TutorialModule
{
    public RunModeTutorialModule(TutorialManager manager)
    {
        tutorialManager = manager;
        tutorialModuleType = EMenu.runInGame;

        EventManager.OnGameFinished += EventManager_OnGameFinished;
    }

    private void EventManager_OnGameFinished()
    {
        base.Complete();
        EventManager.OnGameFinished -= EventManager_OnGameFinished;
    }

    public override void OnDestroy()
    {
        EventManager.OnGameFinished -= EventManager_OnGameFinished;
    }
    /// <summary>
    /// Empty on purpose of the override: calls to Complete do nothing, leaving game finish as the
    /// only path to the base completion.
    /// </summary>
    public override void Complete()
    {
    }

    public override void Setup(Vector2 screenSize)
    {
        tutorialSteps = new TutorialStep[]
        {
            new JumpIntroductionStep()
        };
    }
}
