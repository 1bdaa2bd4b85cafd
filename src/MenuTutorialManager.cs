/*
 * Runs the menu tutorials. When a menu is set, the tutorial for that menu starts unless user data
 * already records it; otherwise the tutorial canvas is hidden. Modules for the play, main and
 * characters menus are built in Init and looked up by menu. Taps on tutorial click areas come back
 * as actions: mode choices start a tutorial search and move on, chest taps count up to activate
 * and then open the first chest, and the rope tooltip toggles without moving on.
 */
using Coffee.UIExtensions;
using System;
using UnityEngine;
using UnityEngine.UI;

public class MenuTutorialManager : TutorialManager
{
    public MainMenuPanelManager MainMenuPanel;
    public PlayPanelManager PlayPanelReference;
    public SlotsUIObject SlotsPanelReference;
    public Button CancelSearchButton;
    public RopeModeSelectionButton RopeSelectionButton;

    private bool RopeTooltipShowing;
    /// <summary>
    /// Counts OpenChest actions; the first activates the chest and the second opens it with
    /// diamonds.
    /// </summary>
    private int openChestClickCount;

    private const int TUTORIAL_COMPLETED_ACTION = 153;

    public UIShiny PlayButtonShine;
    public override void Init()
    {
        base.Init();

        EventManager.OnMenuSetted += EventManager_OnMenuSetted;
        
        InitUIObjects();
        // Modules are built with the canvas size so the steps are created before any tutorial can
        // start.
        SetupModules(GetCanvasSize());

        clickDetectorPool = GetComponent<TutorialClickDetectorPool>();
        clickDetectorPool.Init();
    }

    private void OnDestroy()
    {
        EventManager.OnMenuSetted -= EventManager_OnMenuSetted;
    }

    protected override void SetupModules(Vector2 screenSize)
    {
        ModeSelectionTutorialModule modeSelectionModule = new ModeSelectionTutorialModule(this);
        modeSelectionModule.Setup(screenSize);

        MainMenuTutorialModule mainMenuModule = new MainMenuTutorialModule(this);
        mainMenuModule.Setup(screenSize);

        CharactersMenuTutorialModule menuModule = new CharactersMenuTutorialModule(this);
        menuModule.Setup(screenSize);

        tutorialModules = new System.Collections.Generic.Dictionary<EMenu, TutorialModule>()
        {
            { EMenu.play ,modeSelectionModule },
            { EMenu.main, mainMenuModule },
            { EMenu.characters ,menuModule }
        };
    }

    /// <summary>
    /// Cases that break fall through to ContinueTutorial; cases that return do not advance here,
    /// and OpenChest advances from inside OpenChest.
    /// </summary>
    public override void TutorialActionSetted(TutorialActionType tutorialActionType)
    {
        switch (tutorialActionType)
        {
            case TutorialActionType.ModeSelectRun:
                RoomManager.instance.SetTutorialSearch();                
                PlayPanelReference.SelectMode("Run");
                // With its listeners cleared, the cancel search button does nothing during the
                // tutorial search.
                CancelSearchButton.onClick.RemoveAllListeners();
                break;

            case TutorialActionType.ModeSelectCar:
                RoomManager.instance.SetTutorialSearch();
                PlayPanelReference.SelectMode("Car");
                CancelSearchButton.onClick.RemoveAllListeners();
                break;
            
            case TutorialActionType.ActivateChest:
                return;

            case TutorialActionType.OpenChest:
                openChestClickCount++;
                OpenChest();                
                return;

            case TutorialActionType.ShowNextReward:
                return;

            case TutorialActionType.ShowRopeTooltip:
                
                // Each tap on the rope area switches the tooltip between shown and hidden, tracked
                // by RopeTooltipShowing.
                if (!RopeTooltipShowing)
                {
                    RopeSelectionButton.ShowTooltip();
                    RopeTooltipShowing = true;
                }
                else
                {
                    Tooltip.instance.Deactivate();
                    RopeTooltipShowing = false;
                }
                return;
                
            default:
                break;
        }

        ContinueTutorial();
    }

    private void EventManager_OnMenuSetted(EMenu menu)
    {
        // A tutorial starts only when user data holds no record for this menu.
        bool isTutorialContained = UserDataManager.Instance.userData.TutorialInfo.ContainsTutorialId(menu);

        if (!isTutorialContained)
        {
            StartTutorial(menu);
        }
        else
        {
            _canvas.enabled = false;
        }
    }

    private void OpenChest()
    {
        var chest = SlotsPanelReference.GetFirstConvenientChest();
        if (chest == null)
        {
            // With no suitable chest, the tutorial moves on rather than waiting on a tap that can
            // do nothing.
            ContinueTutorial();
            return;
        }
       
        // A third or later tap matches neither branch and does nothing.
        if (openChestClickCount == 1)
        {
            chest.ActivateChest();
            ContinueTutorial();
        }
        else if(openChestClickCount == 2)
        {
            // The diamond price is read back from the displayed text; Convert.ToInt32 throws a
            // FormatException if that text is not a whole number.
            SlotsPanelReference.OpenChestWithDiamond(chest._chestInfo.slotID, Convert.ToInt32(chest.DiamondPriceText.text));            
            ContinueTutorial();
            // The play button shine turns on once the chest has been opened with diamonds.
            PlayButtonShine.enabled = true;
        }        
    }
}
