/*
 * Base for one tutorial's ordered steps. The manager pulls steps with GetActiveTutorialStep, which
 * hands out the current step and advances the counter. It checks IsCompleted to learn when no
 * steps remain. It then calls Complete, which records the module in user data, sends a socket
 * message, raises data events and saves.
 */
using DG.Tweening;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public abstract class TutorialModule
{
    public int currentTutorialStep;
    protected TutorialManager tutorialManager;
    protected EMenu tutorialModuleType;
    protected TutorialStep[] tutorialSteps;
    protected bool isCompleted;

    public virtual void Setup(Vector2 screenSize) { }

    public abstract void OnDestroy();

    public bool IsCompleted()
    {
        // True once the counter reaches the step count. Because the counter advances when a step
        // is handed out, this holds as soon as the last step is shown; a module with zero steps is
        // complete from the start.
        if (currentTutorialStep < tutorialSteps.Length)
        {
            return false;
        }

        return true;
    }

    public bool ComplateTutorial()
    {
        // True only when all five listed tutorials are recorded in user data.
        EMenu[] completarariGerekli = new EMenu[] { EMenu.runInGame, EMenu.ropeInGame, EMenu.carInGame, EMenu.characters, EMenu.main};
        for(int i = 0; i < completarariGerekli.Length; i++)
        {
            if(!UserDataManager.Instance.userData.TutorialInfo.ContainsTutorialId(completarariGerekli[i]))
                return false;
        }
        return true;
    }

    public virtual void Complete()
    {
        // An already recorded module returns here, so the message, events and save happen once per
        // module.
        if (UserDataManager.Instance.userData.TutorialInfo.ContainsTutorialId(tutorialModuleType))
            return;

        UserDataManager.Instance.userData.TutorialInfo.AddCompletedTutorial(tutorialModuleType);

        var jsonMessage = "{\"name\": \"" + tutorialModuleType.ToString() + "\"}";

        Singleton<SocketTCP>.Instance.SendJson(153, jsonMessage);

        DataEventManager.Instance.SetDataEvent(DataEventType.TUTORIAL_MODULE_COMPLATE, new DataEventArgs() { StringValue = tutorialModuleType.ToString() });

        // Completing the last of the five also raises a second event whose value is "complete".
        if (ComplateTutorial())
            DataEventManager.Instance.SetDataEvent(DataEventType.TUTORIAL_MODULE_COMPLATE, new DataEventArgs() { StringValue = "complete" });

        UserDataManager.Instance.SaveUserData();
    }

    public EMenu GetCurrentTutorialModule()
    {
        return tutorialModuleType;
    }


    public TutorialStep GetActiveTutorialStep()
    {
        // Callers must check IsCompleted first; currentTutorialStep must be below the array
        // length.
        TutorialStep activeTutorialStep = tutorialSteps[currentTutorialStep];
        currentTutorialStep++;
        return activeTutorialStep;
    }
}
