/*
 * Drives the social menu panel, switching between a main view and two sub-views for creating or
 * joining a room. Init sizes the main panel and both sub-views from the canvas size, wires the two
 * opener buttons, and subscribes to incoming room requests; OnDestroy removes that subscription.
 * Opening a sub-view hides the main view and the other sub-view, then hands the shared common
 * button to that sub-view so it can call BringBackToParentView. JoinRoomBuffer holds joined-room
 * data, and PlayersOnRoomBuffered raises OnPlayerInRoomBuffered for listeners such as the waiting
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;

public class FriendsPanelManager : PanelManager
{
    public GameObject                   CreatRoomMain;
    public GameObject                   JoinRoomMain;
    public ButtonUIObject               OpenCreateRoomView;
    public ButtonUIObject               OpenJoinRoomView;
    public CreateRoomView               CreateRoomViewSubUIObjects;
    public JoinRoomView                 JoinRoomViewSubUIObjects;
    public SocialMainViewPanel          SocialMainPanel;
    public JoinRoomInfoBuffer           JoinRoomBuffer;

    /// <summary>
    /// Raised by PlayersOnRoomBuffered; subscribers read JoinRoomBuffer when it fires.
    /// </summary>
    public delegate void OnPlayeredInRoomBufferedDelegate();
    public event OnPlayeredInRoomBufferedDelegate OnPlayerInRoomBuffered;

    public override void Init()
    {
        base.Init();
        var size = GetCanvasSize();

        // MainPanelSetup
        SocialMainPanel.Init();
        SocialMainPanel.SetSizeFromParentPanel(size);

        // Sub panel setups
        JoinRoomBuffer              = new JoinRoomInfoBuffer();

        OpenCreateRoomView.Init();
        OpenJoinRoomView.Init();

        CreateRoomViewSubUIObjects.Init();
        CreateRoomViewSubUIObjects.SetSizeFromParentPanel(size);

        JoinRoomViewSubUIObjects.Init();
        JoinRoomViewSubUIObjects.SetSizeFromParentPanel(size);


        OpenCreateRoomView.GetButtonComponent().onClick.AddListener(ActiveCreateRoomSubView);
        OpenJoinRoomView.GetButtonComponent().onClick.AddListener(ActiveJoinRoomSubView);

        EventManager.OnSocialRoomRequestReceived += EventManager_OnSocialRoomRequestReceived;
    }

    void OnDestroy()
    {
        EventManager.OnSocialRoomRequestReceived -= EventManager_OnSocialRoomRequestReceived;
    }

    public override void Activate()
    {
        PlayerPrefs.SetString("LastDecision", "PlayAgainSocial");
        SocialMainPanel.Activate();

        // Listeners are cleared first so repeated activations do not stack handlers; here the
        // common button returns to the main menu.
        _commonButton.onClick.RemoveAllListeners();
        _commonButton.onClick.AddListener(() =>
        {
            BaseUIManager.Instance.ActivatePanel(EMenu.main);
        });

        _canvas.enabled = true;
        // Sorting order 1 brings this canvas forward; DeactivateWithAnimation drops it back to -2
        // once hidden.
        _canvas.sortingOrder = 1;
        // A string-named StopCoroutine only stops coroutines started by name, as Deactivate does;
        // stopping it keeps a pending hide from disabling the canvas that was just reopened.
        StopCoroutine("DeactivateWithAnimation");
        PlayActivateAnimations();
    }

    public override void Deactivate()
    {
        StopCoroutine("DeactivateWithAnimation");
        StartCoroutine("DeactivateWithAnimation", _animationTime);
    }

    public void BringBackToParentView()
    {
        DeactivateCreateRoomSubView();
        DeactivateJoinRoomSubView();

        AcivateMainView();

        // Restores the common button to its main-menu action, replacing whatever a sub-view set
        // through SetForMenuBringBack.
        _commonButton.onClick.RemoveAllListeners();
        _commonButton.onClick.AddListener(() =>
        {
            BaseUIManager.Instance.ActivatePanel(EMenu.main);
        });
    }

    #region private functions
    IEnumerator DeactivateWithAnimation(float waitTime)
    {
        PlayDeactivateAnimations();
        SocialMainPanel.Deactivate();

        yield return new WaitForSeconds(waitTime);
        _canvas.sortingOrder = -2;
        _canvas.enabled = false;
    }

    void ActiveCreateRoomSubView()
    {
        DeactivateMainView();
        DeactivateJoinRoomSubView();
        ActivateCreateRoomSubView();
    }

    void ActiveJoinRoomSubView()
    {
        DeactivateMainView();
        DeactivateCreateRoomSubView();
        ActivateJoinRoomSubView();
    }

    void AcivateMainView()
    {
        OpenCreateRoomView.PlayActivateAnimation();
        OpenJoinRoomView.PlayActivateAnimation();
        SocialMainPanel.Activate();
    }

    void DeactivateMainView()
    {
        OpenCreateRoomView.PlayDeactivateAnimation();
        OpenJoinRoomView.PlayDeactivateAnimation();
        SocialMainPanel.Deactivate();
    }

    void ActivateCreateRoomSubView()
    {
        CreateRoomViewSubUIObjects.SetForMenuBringBack(_commonButton, this);
        CreateRoomViewSubUIObjects.Activate();
    }

    void DeactivateCreateRoomSubView()
    {
        CreateRoomViewSubUIObjects.Deactivate();
    }

    void EventManager_OnSocialRoomRequestReceived(string roomName)
    {
        // An empty room name is ignored; otherwise the social panel is opened and the join
        // sub-view is shown.
        if (roomName != string.Empty)
        {
            BaseUIManager.Instance.ActivatePanel(EMenu.social);
            ActiveJoinRoomSubView();
        }
    }

    void ActivateJoinRoomSubView()
    {
        JoinRoomViewSubUIObjects.SetForMenuBringBack(_commonButton, this);
        JoinRoomViewSubUIObjects.Activate();
    }

    void DeactivateJoinRoomSubView()
    {
        JoinRoomViewSubUIObjects.Deactivate();
    }

    public void PlayersOnRoomBuffered()
    {
        if (OnPlayerInRoomBuffered != null)
        {
            OnPlayerInRoomBuffered();
        }
    }
    #endregion

    /// <summary>
    /// Holds room data for a join; playerList starts empty, so iterating a fresh buffer does
    /// nothing.
    /// </summary>
    public class JoinRoomInfoBuffer
    {
        public GameType                                     GameType;
        public int                                          MapId;
        public byte                                         RoomSize;
        public List<FR_SocialGameJoinStatus.Playerlist>     playerList = new List<FR_SocialGameJoinStatus.Playerlist>();
    }
}
