/*
 * A play menu tutorial module whose Setup creates one mode selection step and passes it the screen
 * size.
 */
using UnityEngine;

public class ModeSelectionTutorialModule : TutorialModule
{
    public ModeSelectionTutorialModule(TutorialManager manager)
    {
        tutorialManager = manager;
        tutorialModuleType = EMenu.play;
    }

    public override void Setup(Vector2 screenSize)
    {
        tutorialSteps = new TutorialStep[]
        {
            new ShowModeSelectionTutorialStep(screenSize)
        };
    }

    public override void OnDestroy()
    {
     
    }
}
