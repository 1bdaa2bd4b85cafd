/*
 * Drives the main menu: it builds a map from menu type to panel, initialises every panel and hands
 * most of them a shared common button, then switches panels on request while tracking the current
 * and last active panel. Switching is blocked while a popup flag is set. Each switch also updates
 * the common button settings, dialog text, click analytics, menu events and the menu music. A
 * background coroutine polls a room queue once a second and forwards any queued room as a room
 * request. Init must run before ActivatePanel, because the panel map is only built there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FunRaceTypes;
using ResponseInfoTypes;
using DG.Tweening;
using FunRaceDataRequester;
using FunRaceSounds;

public class MenuManager : BaseUIManager {
    #region Exposed Variables

    [Header("Game Screens Variables")]
    public MainMenuPanelManager MainMenuPanel;
    public PlayPanelManager PlayPanel;
    public CharactersPanelManager CharactersPanel;
    public MarketPanelManager MarketPanel;
    public FriendsPanelManager FriendsPanel;
    public SettingsPanelManager SettingsPanel;
    public AnimationPanelManager AnimationPanel;
    public CommonsPanelManager CommonsPanel;
    public FriendsWaitingPanelManager FriendsWaitingPanel;
    public LoadingPanelManager LoadingPanel;
    public TutorialManager TutorialPanel;
    public CharacterUnlockedPanelManager CharacterUnlockedPanel;

    public Canvas TestUICanvas;
    public CommonButton CommonButtonObject;
    UIScaler _uiScaler;

    [Header("Background Image")]
    public BackgroundImageUI BackGroundImage;

    [Header("Selected Character")]
    public SelectedPlayerOnMainMenu SelectedPlayer;

    [Header("Music Stuff")]
    public AudioSource MainMenuMusic;


    #endregion

    #region Unity Methods
    /// <summary>
    /// Set by Init and cleared by the first successful ActivatePanel, so the very first panel shown
    /// after Init opens without the popup sound.
    /// </summary>
    private bool isFirstOpen = false;

    /// <summary>
    /// Order matters here. The common button is initialised before InitPanels hands its button to
    /// the panels, and the scaler is initialised only after the panels exist. The tutorial panel is
    /// not in the panel map, so it is initialised here on its own. The room polling coroutine is
    /// started by name.
    /// </summary>
    public override void Init() {
        PlayerPrefs.SetInt("IsEditorMode", 0);
        isFirstOpen = true;

        CommonButtonObject.Init();
        SelectedPlayer.Init();
        BackGroundImage.Init();

        _uiScaler = GetComponent<UIScaler>();

        this.InitPanels();

        this.TutorialPanel.Init();
        this.MarketPanel.ApplyCameraWidthToUIObjects();

        this._uiScaler.Init();
        StartCoroutine("CheckSocialRoomRequest");
    }
    #endregion

    #region * PanelInit and Panel Managing
    public override void InitPanels() {
        // The map is rebuilt on every call. The tutorial panel and the test UI are not registered,
        // so ActivatePanel ignores them.
        menuPanelsByMenuType = new Dictionary<EMenu, PanelManager>() {
            { EMenu.main, MainMenuPanel },
            { EMenu.play, PlayPanel },
            { EMenu.characters, CharactersPanel },
            { EMenu.market, MarketPanel },
            { EMenu.social, FriendsPanel },
            { EMenu.settings, SettingsPanel },
            { EMenu.commons, CommonsPanel },
            { EMenu.socialWaiting, FriendsWaitingPanel },
            { EMenu.loading, LoadingPanel },
            { EMenu.animationPanel, AnimationPanel },
            { EMenu.characterUnlocked, CharacterUnlockedPanel }
        };

        foreach (KeyValuePair<EMenu, PanelManager> panelKvp in this.menuPanelsByMenuType) {
            panelKvp.Value.Init();
        }

        // Runs only after each registered panel's Init has returned.
        this.SetCommonButtonToPanels();
    }

    public override void SetCommonButtonToPanels() {
        // Only eight panels get the button; the commons, loading and animation panels do not.
        this.MainMenuPanel.SetCommonButton(this.CommonButtonObject.GetButton());
        this.PlayPanel.SetCommonButton(this.CommonButtonObject.GetButton());
        this.CharactersPanel.SetCommonButton(this.CommonButtonObject.GetButton());
        this.MarketPanel.SetCommonButton(this.CommonButtonObject.GetButton());
        this.FriendsPanel.SetCommonButton(this.CommonButtonObject.GetButton());
        this.FriendsWaitingPanel.SetCommonButton(this.CommonButtonObject.GetButton());
        this.SettingsPanel.SetCommonButton(this.CommonButtonObject.GetButton());
        this.CharacterUnlockedPanel.SetCommonButton(this.CommonButtonObject.GetButton());
    }
    #endregion

    public override void ActivatePanel(EMenu menu) {
        // The request is dropped when a popup is open, when the menu is already current, or when
        // the menu has no registered panel. In each of these cases the tooltip coroutine at the
        // end still runs.
        if (!_isPopupActivate) {
            if (this.CurrentMenu != menu) {
                if (this.menuPanelsByMenuType.ContainsKey(menu)) {
                    // No opening sound plays for the first panel shown after Init or for the play
                    // menu.
                    if (!isFirstOpen && menu != EMenu.play) {
                        AudioController.Instance.PlaySoundAtCamPos(SoundTypes.popupOpening, 1);
                    }

                    // The previous panel is hidden before the new one is shown and before
                    // _lastActivePanel is overwritten; otherwise the old panel would stay visible
                    // with no reference left to close it.
                    DeactivateLastActivePanel();
                    DataEventManager.Instance.SetDataEvent(DataEventType.CLICK, new DataEventArgs { StringValue = GetMenuName(menu) });

                    menuPanelsByMenuType[menu].Activate();
                    this.CurrentMenu = menu;

                    this.ApplySettings(menu);

                    this._lastActivePanel = menuPanelsByMenuType[menu];

                    EventManager.Instance.SetMenu(menu);

                    // Music stops on the friends waiting and character unlocked screens. On any
                    // other menu it resumes only if it is not already playing, so a running track
                    // is not restarted from the beginning.
                    if (menu == EMenu.socialWaiting || menu == EMenu.characterUnlocked) {
                        MainMenuMusic.Stop();
                    } else if (!MainMenuMusic.isPlaying) {
                        MainMenuMusic.Play();
                    }

                    isFirstOpen = false;
                }
            }
        }

        StartCoroutine("FrameSkipToDisableTooltip");
    }

    /// <summary>
    /// Shows the main menu without the checks that ActivatePanel makes: it ignores the popup flag
    /// and the current menu, does not hide the last panel, plays no sound, leaves the music alone
    /// and logs no click. Any other menu only triggers the tooltip coroutine.
    /// </summary>
    public override void ForceMenuActivateAnimation(EMenu menu) {
        if (menu == EMenu.main) {
            menuPanelsByMenuType[menu].Activate();
            this.CurrentMenu = menu;

            this.ApplySettings(menu);

            this._lastActivePanel = menuPanelsByMenuType[menu];

            EventManager.Instance.SetMenu(menu);
        }

        StartCoroutine("FrameSkipToDisableTooltip");
    }

    public override void DeactivatePanel(EMenu menu) {
        // Only four menu types have an effect: animationPanel hides AnimationPanel, socialWaiting
        // hides FriendsPanel, loading hides LoadingPanel and settings hides CommonsPanel. Every
        // other value does nothing.
        switch (menu) {
            case EMenu.animationPanel:
                this.AnimationPanel.Deactivate();
                break;
            case EMenu.socialWaiting:
                this.FriendsPanel.Deactivate();
                break;
            case EMenu.loading:
                this.LoadingPanel.Deactivate();
                break;
            case EMenu.settings:
                this.CommonsPanel.Deactivate();
                break;
            default:
                break;
        }
    }

    #region Common Button Functions
    /// <summary>
    /// Called after each panel switch so that the common button, the commons panel and the dialog
    /// text match the new menu.
    /// </summary>
    public override void ApplySettings(EMenu menu) {
        this.CommonButtonObject.ApplyPanelSettings(menu);
        this.CommonsPanel.ApplySettings(menu);
        ShowUserDiaglogMessage(menu);
    }

    public override void DeactivateLastActivePanel() {
        // Also checks the popup flag, which matters for callers other than ActivatePanel: while a
        // popup is open, the panel underneath stays visible.
        if (this._lastActivePanel != null && !_isPopupActivate) {
            this._lastActivePanel.Deactivate();
        }
    }
    #endregion

    #region TEST UI SCREEN USAGE FUNCTIONS
    /// <summary>
    /// Hides the panels and turns on the test canvas; CharacterUnlockedPanel is left as it is.
    /// </summary>
    public override void OpenTestUI() {
        this.MainMenuPanel.Deactivate();
        this.PlayPanel.Deactivate();
        this.CharactersPanel.Deactivate();
        this.MarketPanel.Deactivate();
        this.SettingsPanel.Deactivate();
        this.AnimationPanel.Deactivate();
        this.FriendsWaitingPanel.Deactivate();
        this.LoadingPanel.Deactivate();

        this.TestUICanvas.enabled = true;

        this.FriendsPanel.Deactivate();
        this.CommonsPanel.Deactivate();
    }

    /// <summary>
    /// Only FriendsPanel and CommonsPanel are shown again; the other panels and TestUICanvas are
    /// left unchanged.
    /// </summary>
    public void CloseTestUI() {
        this.FriendsPanel.Activate();
        this.CommonsPanel.Activate();
    }
    #endregion

    #region POPUP and TOOLTIP
    /// <summary>
    /// The sound plays on both opening and closing. The flag set here blocks ActivatePanel and
    /// DeactivateLastActivePanel until a later call with false clears it.
    /// </summary>
    public override void PopupActivated(bool isOpened) {
        AudioController.Instance.PlaySoundAtCamPos(SoundTypes.popupOpening, 1);
        StartCoroutine("FrameSkipToDisableTooltip");
        _isPopupActivate = isOpened;
    }

    public bool IsPopupActive() {
        return _isPopupActivate;
    }

    public override void ShowUserDiaglogMessage(EMenu menu) {
        this.CommonsPanel.ShowUserDialogText(menu);
        StartCoroutine("FrameSkipToDisableTooltip");
    }
    #endregion

    #region LOADING POPUP
    public override void ShowLoadingPopUp() {
        LoadingPanel.Activate();
    }
    #endregion

    /// <summary>
    /// Waits 0.1 seconds of scaled time, then raises FocusedCanvasChanged, so the canvas changes
    /// made by the caller are already in place when it fires.
    /// </summary>
    IEnumerator FrameSkipToDisableTooltip() {
        yield return new WaitForSeconds(0.1f);
        EventManager.Instance.FocusedCanvasChanged();
    }

    public override void DisableTooltip() {
        StartCoroutine("FrameSkipToDisableTooltip");
    }

    /// <summary>
    /// This function checks if the player want to reach a certain room via social. 
    /// If a requested room exists, it navigates player to the room
    /// </summary>
	IEnumerator CheckSocialRoomRequest() {
        string roomName = string.Empty;

        // The first check comes half a second after Init. The loop then runs once a second for as
        // long as this object lives, taking at most one room per pass.
        yield return new WaitForSeconds(0.5f);

        for (; ; ) {
            // Room requests are read only while the nickname popup flag is still zero and the main
            // menu tutorial is recorded; until then a queued room stays in the queue.
            if(PlayerPrefs.GetInt("NickNamePopupShown", 0) == 0 && UserDataManager.Instance.userData.TutorialInfo.ContainsTutorialId(EMenu.main)) {
                roomName = DataBuffer.Instance.GetRoomFromQueue();
                // A found room also marks the play and main tutorials as completed before the next
                // pass.
                if (roomName != string.Empty) {
                    EventManager.Instance.SetRoomRequestReceived(roomName);
                    UserDataManager.Instance.userData.TutorialInfo.AddCompletedTutorial(EMenu.play);
                    UserDataManager.Instance.userData.TutorialInfo.AddCompletedTutorial(EMenu.main);
                }
            }

            yield return new WaitForSeconds(1.0f);
        }
    }
}
