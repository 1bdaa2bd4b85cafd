/*
 * The rope mode tutorial module: Setup creates three intro steps, and the module subscribes to
 * game finish in its constructor. When the game finishes it runs the base completion and
 * unsubscribes. Its own Complete override starts the game instead, so completion through Complete
 * and completion at game end do different things.
 */
using UnityEngine;

public class RopeModeTutorialModule : TutorialModule
{
    public RopeModeTutorialModule(TutorialManager manager)
    {
        tutorialManager = manager;
        tutorialModuleType = EMenu.ropeInGame;

        EventManager.OnGameFinished += EventManager_OnGameFinished;
    }

    private void EventManager_OnGameFinished() 
    {
        // base.Complete is called directly so the base completion runs here and not the
        // game-starting override.
        base.Complete();
        EventManager.OnGameFinished -= EventManager_OnGameFinished;
    }

    public override void OnDestroy()
    {
        EventManager.OnGameFinished -= EventManager_OnGameFinished;
    }

    public override void Complete()
    {
        FunRaceGameController.Instance.StartingGame();
    }

    public override void Setup(Vector2 screenSize)
    {
        tutorialSteps = new TutorialStep[]
        {
            new SpecialPowerIntroductionStep(),
            new SlideButtonIntroductionStep(),
            new JumpIntroductionStep()
        };

        // These texts replace the ones set by the step constructors, matched by array index, so
        // reordering the steps moves the texts with the indices.
        tutorialSteps[1].SetTutorialText("<color=#f8bc4d>JUMP</color> \n Push this button to JUMP. Before you throw your rope, jumping will give you pace.");
        tutorialSteps[2].SetTutorialText("<color=#f8bc4d>THROW ROPE</color> \n PUSH and HOLD this button to THROW your rope and start SWINGING.");
    }
}
