/*
 * Tutorial module for the characters menu: two explanatory steps shown in order, both without
 * click detectors, so the manager shows its next-step button to advance them.
 */
using UnityEngine;

public class CharactersMenuTutorialModule : TutorialModule
{
    public CharactersMenuTutorialModule(TutorialManager manager)
    {
        tutorialManager = manager;
        tutorialModuleType = EMenu.characters;
    }

    public override void Setup(Vector2 screenSize)
    {

        tutorialSteps = new TutorialStep[]
        {
            new ExplainCharactersPanelTutorialStep(),
            new ExplainTokenMeansTutorialStep()
        };
    }

    public override void OnDestroy()
    {

    }
}
