/*
 * Drives the in-game tutorial for the run, rope or car mode that the socket reports. Init builds
 * one module for that mode. The tutorial-start event then hooks the input events, starts the
 * module, and hides or shrinks the buttons. The buttons pulse in sequence: the movement buttons
 * when ActivateMovementButtons is called, the special button one second after the first move
 * input, and the first special input advances the tutorial. While a button pulses, its Animator is
 * off and its UIShiny is on; stopping the pulse reverses both.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Coffee.UIExtensions;

public class RunInGameTutorialManager : TutorialManager
{
    /// <summary>
    /// Read from the socket in Init and used by both SetupModules and the start handler, so both
    /// pick the same mode.
    /// </summary>
    private GameType gameType;

    public GameObject UpButton;
    public GameObject DownButton;
    public GameObject SpecialButton;

    private Tween UpTween;
    private Tween DownTween;
    private Tween SpecialTween;
    private bool downButtonAnimating;
    private bool upButtonAnimating;
    public UIShiny PlayAgainShine;
    /// <summary>
    /// Set only by the rope branch of the start handler. It makes ActivateMovementButtons do
    /// nothing, because rope mode keeps the up and down buttons shown.
    /// </summary>
    private bool isRopeTutorial;
    /// <summary>
    /// Set as soon as the special-button coroutine starts, so a later move input cannot start it a
    /// second time.
    /// </summary>
    private bool specialButtonActivated;

    /// <summary>
    /// Awake calls Init, and so does every tutorial setup event. Each call replaces the start handler,
    /// so a later start runs it once.
    /// </summary>
    private void Awake()
    {
        EventManager.OnTutorialSetup += EventManager_OnTutorialSetup;
        Init();
    }

    public override void Init()
    {
        base.Init();
        gameType = Singleton<SocketTCP>.Instance.gameType;
        EventManager.OnInGameTutorialStart -= EventManager_OnInGameTutorialStart;
        EventManager.OnInGameTutorialStart += EventManager_OnInGameTutorialStart;
        // Each run rebuilds the module for the current game type and gives the click-detector pool
        // a new empty stack.
        InitUIObjects();
        SetupModules(GetCanvasSize());
        clickDetectorPool = GetComponent<TutorialClickDetectorPool>();
        clickDetectorPool.Init();
    }

    /// <summary>
    /// Removes every handler this class adds, including the six added by the start handler;
    /// removing a handler that was never added has no effect.
    /// </summary>
    private void OnDestroy()
    {
        EventManager.OnInGameTutorialStart -= EventManager_OnInGameTutorialStart;
        EventManager.OnTutorialSetup -= EventManager_OnTutorialSetup;
        EventManager.OnMoveInputReceived -= StopMovementButtonAnimations;
        EventManager.OnSpecialInputReceived -= ManualCompleteTutorial;
        EventManager.OnDownButtonAnimate -= EventManager_OnDownButtonAnimate;
        EventManager.OnUpButtonAnimate -= EventManager_OnUpButtonAnimate;
        EventManager.OnUpButtonClicked -= StopUpTween;
        EventManager.OnDownButtonClicked -= StopDownTween;
    }

    /// <summary>
    /// Builds a dictionary holding one module, keyed by the menu that matches gameType; any other
    /// game type leaves tutorialModules unchanged.
    /// </summary>
    protected override void SetupModules(Vector2 screenSize)
    {
        switch (gameType)
        {
            case GameType.Run:
                RunModeTutorialModule runModeTutorialModule = new RunModeTutorialModule(this);
                runModeTutorialModule.Setup(screenSize);

                tutorialModules = new Dictionary<EMenu, TutorialModule>()
                {
                {EMenu.runInGame, runModeTutorialModule},
                };
                break;

            case GameType.Rope:
                RopeModeTutorialModule ropeModeTutorialModule = new RopeModeTutorialModule(this);
                ropeModeTutorialModule.Setup(screenSize);

                tutorialModules = new Dictionary<EMenu, TutorialModule>()
                {
                {EMenu.ropeInGame, ropeModeTutorialModule},
                };
                break;

            case GameType.Car:
                CarModuleTutorialModule carModuleTutorialModule = new CarModuleTutorialModule(this);
                carModuleTutorialModule.Setup(screenSize);

                tutorialModules = new Dictionary<EMenu, TutorialModule>()
                {
                {EMenu.carInGame, carModuleTutorialModule},
                };
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Left empty, so click-detector actions do nothing in-game.
    /// </summary>
    public override void TutorialActionSetted(TutorialActionType tutorialActionType)
    {
    }

    private void EventManager_OnInGameTutorialStart()
    {
        // The move and special input handlers remove themselves after their first call; the other
        // four stay until OnDestroy.
        EventManager.OnMoveInputReceived += StopMovementButtonAnimations;
        EventManager.OnSpecialInputReceived += ManualCompleteTutorial;
        EventManager.OnDownButtonAnimate += EventManager_OnDownButtonAnimate;
        EventManager.OnUpButtonAnimate += EventManager_OnUpButtonAnimate;
        EventManager.OnUpButtonClicked += StopUpTween;
        EventManager.OnDownButtonClicked += StopDownTween;

        // Puts all three buttons in the state the pulse tweens expect (Animator off, shine on);
        // StopUpTween, StopDownTween and ManualCompleteTutorial restore the normal state.
        UpButton.GetComponent<Animator>().enabled = false;
        DownButton.GetComponent<Animator>().enabled = false;
        SpecialButton.GetComponent<Animator>().enabled = false;
        UpButton.GetComponent<UIShiny>().enabled = true;
        DownButton.GetComponent<UIShiny>().enabled = true;
        SpecialButton.GetComponent<UIShiny>().enabled = true;
        PlayAgainShine.enabled = true;
        // Run and car hide the up and down buttons until ActivateMovementButtons; every mode
        // starts the special button at scale zero until ActivateSpecialButton grows it.
        switch (gameType)
        {
            case GameType.Run:
                StartTutorial(EMenu.runInGame);
                UpButton.SetActive(false);
                DownButton.SetActive(false);
                SpecialButton.transform.localScale = Vector3.zero;
                break;
            case GameType.Rope:
                isRopeTutorial = true;
                StartTutorial(EMenu.ropeInGame);
                SpecialButton.transform.localScale = Vector3.zero;
                break;
            case GameType.Car:
                StartTutorial(EMenu.carInGame);
                UpButton.SetActive(false);
                DownButton.SetActive(false);
                SpecialButton.transform.localScale = Vector3.zero;
                break;
        }
    }

    private void EventManager_OnTutorialSetup()
    {
        Init();
    }

    public EMenu GetCurrentTutorial()
    {
       // Needs a started tutorial, because currentTutorialModule is only set by StartTutorial.
       return currentTutorialModule.GetCurrentTutorialModule();
    }

    public void InitiateInGameTutorial()
    {
    }

    public void ActivateMovementButtons()
    {
        float buttonAnimateScale = 1.5f;
        if (isRopeTutorial)
            return;
        UpButton.SetActive(true);
        DownButton.SetActive(true);
        // Scales to 1.5 over 0.25 s and back again (two yoyo loops, 0.5 s in all), then OnComplete
        // restarts it, so the button keeps pulsing until StopUpTween kills the tween.
        UpTween = UpButton.transform.DOScale(Vector3.one * buttonAnimateScale, 0.25f).SetEase(Ease.OutSine).SetLoops(2, LoopType.Yoyo).OnComplete(delegate
        {
            UpTween.Restart(true);
        });
        DownTween = DownButton.transform.DOScale(Vector3.one * buttonAnimateScale, 0.25f).SetEase(Ease.OutSine).SetLoops(2, LoopType.Yoyo).OnComplete(delegate
        {
            DownTween.Restart(true);
        });
    }

    public void StopMovementButtonAnimations()
    {
        // Unsubscribed first, so only the first move input stops the pulses and schedules the
        // special button.
        EventManager.OnMoveInputReceived -= StopMovementButtonAnimations;
        StopUpTween();
        StopDownTween();
        if (!specialButtonActivated)
        {

            StartCoroutine("ActivateSpecialButton");

        }
    }

    IEnumerator ActivateSpecialButton()
    {
        specialButtonActivated = true;
        // One-second pause after the first move input. The button then jumps from scale zero to
        // one and pulses the same way as the movement buttons.
        yield return new WaitForSeconds(1.0f);
        SpecialButton.transform.localScale = Vector3.one;
        SpecialTween = SpecialButton.transform.DOScale(Vector3.one * 1.5f, 0.25f).SetEase(Ease.OutSine).SetLoops(2, LoopType.Yoyo).OnComplete(delegate
        {
            SpecialTween.Restart(true);
        });
    }

    public void ManualCompleteTutorial()
    {
        // Unsubscribed first, so a second special input cannot advance the tutorial again.
        // ContinueTutorial shows the next step, or completes the module once every step has been
        // shown.
        EventManager.OnSpecialInputReceived -= ManualCompleteTutorial;
        ContinueTutorial();
        // Returns the button to its normal look: tween killed, scale one, Animator back on, shine
        // off.
        SpecialTween.Kill();
        SpecialButton.transform.localScale = Vector3.one;
        SpecialButton.GetComponent<Animator>().enabled=true;
        SpecialButton.GetComponent<UIShiny>().enabled = false;
    }


    /// <summary>
    /// Moves the pulse from the up button to the down button. Up goes back to its Animator, any
    /// running down pulse is killed, and the down button is reset to scale one before a new endless
    /// pulse starts, so two pulses never stack.
    /// </summary>
    private void EventManager_OnDownButtonAnimate()
    {
        StopUpTween();
        DownTween.Kill();
        DownButton.GetComponent<Animator>().enabled = false;
        DownButton.GetComponent<UIShiny>().enabled = true;
        DownButton.transform.localScale = Vector3.one;
        DownTween = DownButton.transform.DOScale(Vector3.one * 1.5f, 0.25f).SetEase(Ease.OutSine).SetLoops(2, LoopType.Yoyo).OnComplete(delegate
        {
            DownTween.Restart(true);
        });
    }

    /// <summary>
    /// Same as the down handler, with the buttons swapped.
    /// </summary>
    private void EventManager_OnUpButtonAnimate()
    {
        StopDownTween();
        UpTween.Kill();
        UpButton.GetComponent<Animator>().enabled = false;
        UpButton.GetComponent<UIShiny>().enabled = true;
        UpButton.transform.localScale = Vector3.one;
        UpTween = UpButton.transform.DOScale(Vector3.one * 1.5f, 0.25f).SetEase(Ease.OutSine).SetLoops(2, LoopType.Yoyo).OnComplete(delegate
        {
            UpTween.Restart(true);
        });
    }

    private void StopUpTween()
    {
        // The kill can land mid-pulse with the button enlarged up to 1.5, hence the scale reset.
        UpTween.Kill();
        UpButton.transform.localScale = Vector3.one;
        UpButton.GetComponent<Animator>().enabled = true;
        UpButton.GetComponent<UIShiny>().enabled = false;
    }

    private void StopDownTween()
    {
        DownTween.Kill();
        DownButton.transform.localScale = Vector3.one;
        DownButton.GetComponent<Animator>().enabled = true;
        DownButton.GetComponent<UIShiny>().enabled = false;
    }
}
