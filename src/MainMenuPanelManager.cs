/*
 * Runs the main menu panel. Init wires the navigation buttons to BaseUIManager panel switches,
 * sizes the slot panel to the canvas and initialises the missions panel. Activate shows the canvas
 * on top and points the shared common button at the settings panel. Deactivate clears that button
 * and hides the canvas after a half-second animation coroutine. The hidden characters button is
 * enabled only while the menu event reports the main menu.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuPanelManager : PanelManager
{
    public SelectedPlayerOnMainMenu SelectedPlayer;
    public Button PlayPanelButton;
    public Button CharactersPanelButton;
    public Button MarketPanelButton;
    public Button SocialPanelButton;
    public Button MissionsPanelButton;
    public Button DiamondButton;
    public Button GoldButton;

    public Button CharactersInvisibleButton;

    public SlotsUIObject SlotPanel;
    public MissionsPanelManager MissionsPanel;
    public SettingsPanelManager SettingsPanel;
    private bool _isActivated;

    private Camera _camera;

    public override void Init()
    {
        base.Init();
        _camera = Camera.main;
        AddButtonListeners();
        InitUIObjects();
        SlotPanel.CalculateSize(GetCanvasSize());
        MissionsPanel.Init();
    }

    private void AddButtonListeners()
    {
        PlayPanelButton.onClick.AddListener(() => { BaseUIManager.Instance.ActivatePanel(EMenu.play); });
        CharactersPanelButton.onClick.AddListener(() => { BaseUIManager.Instance.ActivatePanel(EMenu.characters); });
        CharactersInvisibleButton.onClick.AddListener(() => { BaseUIManager.Instance.ActivatePanel(EMenu.characters); });
        MarketPanelButton.onClick.AddListener(() => { BaseUIManager.Instance.ActivatePanel(EMenu.market); });
        SocialPanelButton.onClick.AddListener(() => { BaseUIManager.Instance.ActivatePanel(EMenu.social); });
        MissionsPanelButton.onClick.AddListener(MissionsPanel.Activate);
        // The static event is unsubscribed in OnDestroy so it stops calling this panel once the
        // panel is destroyed.
        EventManager.OnMenuSetted += ManageInvisibleCharacterButton;
        // The gold and diamond buttons open the market, but they do nothing while the current menu
        // is waiting or socialWaiting.
        GoldButton.onClick.AddListener(() => 
        {
            if (BaseUIManager.Instance.CurrentMenu != EMenu.waiting && BaseUIManager.Instance.CurrentMenu != EMenu.socialWaiting)
            {
                BaseUIManager.Instance.ActivatePanel(EMenu.market);
            }    
        });
        DiamondButton.onClick.AddListener(() =>
        {
            if (BaseUIManager.Instance.CurrentMenu != EMenu.waiting && BaseUIManager.Instance.CurrentMenu != EMenu.socialWaiting)
            {
                BaseUIManager.Instance.ActivatePanel(EMenu.market);
            }
        });
    }

    public override void Activate()
    {
        _isActivated = true;
        _canvas.enabled = true;
        _canvas.sortingOrder = 1;
        // Listeners are replaced rather than added, so repeated activations never stack several
        // settings handlers on the shared button.
        _commonButton.onClick.RemoveAllListeners();
        _commonButton.onClick.AddListener(SettingsPanel.Activate);

        // Cancels a pending deactivation by name, matching the string overload used in Deactivate.
        // Without it, a quick re-activation would still have its canvas disabled once the wait
        // ends.
        StopCoroutine("DeactivateWithAnimation");
        PlayActivateAnimations();
    }

    public override void Deactivate()
    {
        _commonButton.onClick.RemoveAllListeners();
        StartCoroutine("DeactivateWithAnimation", 0.5f);
    }

    private IEnumerator DeactivateWithAnimation(float waitTime)
    {
        PlayDeactivateAnimations();
        _isActivated = false;
        // The sorting order drops immediately. The canvas stays enabled until waitTime passes, so
        // the deactivate animation stays visible.
        _canvas.sortingOrder = 0;
        yield return new WaitForSeconds(waitTime);
        _canvas.enabled = false;
    }

    void ManageInvisibleCharacterButton(EMenu currentState)
    {
        CharactersInvisibleButton.enabled = currentState == EMenu.main;
    }

    private void OnDestroy()
    {
        EventManager.OnMenuSetted -= ManageInvisibleCharacterButton;
    }
}
