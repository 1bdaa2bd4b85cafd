/*
 * A main menu tutorial module that, once Setup runs, holds three steps in order: the daily reward
 * panel, showing the starter chest, then opening it.
 */
using UnityEngine;

public class MainMenuTutorialModule : TutorialModule
{
    public MainMenuTutorialModule(TutorialManager manager)
    {
        tutorialManager = manager;
        tutorialModuleType = EMenu.main;
    }

    public override void Setup(Vector2 screenSize)
    {
        tutorialSteps = new TutorialStep[]
        {
            new ShowDailyRewardPanelStep(),
            new ShowStarterChestStep(),
            new OpenStarterChestStep()
        };
    }

    public override void OnDestroy()
    {}
}
