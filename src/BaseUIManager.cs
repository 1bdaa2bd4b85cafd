using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of each scene's UI manager (MenuManager in the menu, GameUIManager in the race). The one
/// in the loaded scene is reached through Instance; it holds the scene's panels by menu and keeps
/// one of them active at a time.
/// </summary>
public class BaseUIManager : MonoBehaviour
{
    public static BaseUIManager Instance;

    [Header("Icon Data")]
    public PowerupIconData IconData;
    public SkillIconData SkillIconsData;

    /// <summary>
    /// Filled by InitPanels; only the menus listed here can be activated.
    /// </summary>
    protected Dictionary<EMenu, PanelManager> menuPanelsByMenuType = new Dictionary<EMenu, PanelManager>();

    protected PanelManager _lastActivePanel;

    /// <summary>
    /// While a popup is open, panel switches are refused.
    /// </summary>
    protected bool _isPopupActivate;

    public EMenu CurrentMenu { get; set; }

    /// <summary>
    /// The subclasses neither set Instance nor call Init, so the manager of a newly loaded scene
    /// takes over here.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        Init();
    }

    public virtual void Init()
    {
        InitPanels();
    }

    /// <summary>
    /// Subclasses fill menuPanelsByMenuType first; every registered panel is initialised and then
    /// receives its common button.
    /// </summary>
    public virtual void InitPanels()
    {
        foreach (KeyValuePair<EMenu, PanelManager> panelKvp in menuPanelsByMenuType)
        {
            panelKvp.Value.Init();
        }

        SetCommonButtonToPanels();
    }

    public virtual void SetCommonButtonToPanels()
    {
    }

    /// <summary>
    /// Closes the last active panel and opens the one of this menu. Ignored while a popup is open,
    /// when the menu is already current, or when the menu has no panel.
    /// </summary>
    public virtual void ActivatePanel(EMenu menu)
    {
        if (_isPopupActivate || CurrentMenu == menu || !menuPanelsByMenuType.ContainsKey(menu))
        {
            return;
        }

        DeactivateLastActivePanel();

        menuPanelsByMenuType[menu].Activate();
        CurrentMenu = menu;

        ApplySettings(menu);

        _lastActivePanel = menuPanelsByMenuType[menu];
    }

    public virtual void DeactivatePanel(EMenu menu)
    {
    }

    public virtual void DeactivateLastActivePanel()
    {
    }

    public virtual void ForceMenuActivateAnimation(EMenu menu)
    {
    }

    public virtual void ApplySettings(EMenu menu)
    {
    }

    public virtual void OpenTestUI()
    {
    }

    public virtual void PopupActivated(bool isOpened)
    {
        _isPopupActivate = isOpened;
    }

    public virtual void ShowUserDiaglogMessage(EMenu menu)
    {
    }

    public virtual void ShowLoadingPopUp()
    {
    }

    public virtual void DisableTooltip()
    {
    }

    public virtual void FinishGame()
    {
    }

    /// <summary>
    /// The name sent with the CLICK data event; menus that are not opened from a button give an
    /// empty name, which DataCollector does not send.
    /// </summary>
    public string GetMenuName(EMenu menu)
    {
        switch (menu)
        {
            case EMenu.main:
                return "Main";
            case EMenu.play:
                return "Play";
            case EMenu.market:
                return "Market";
            case EMenu.characters:
                return "Characters";
            case EMenu.missions:
                return "Missions";
            case EMenu.social:
                return "Social";
            case EMenu.settings:
                return "Settings";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// The race mode chosen in the menu, kept on the socket.
    /// </summary>
    public GameType GetGameType()
    {
        return SocketTCP.Instance.gameType;
    }
}
