using System;
using FunRaceSounds;
using UnityEngine.UI;

/// <summary>
/// The settings popup of the menu (opened by the main menu's common button). It owns the control settings: loaded
/// on Init, changed by the mute button and by the layout window of a mode, saved when the popup closes.
/// </summary>
public class SettingsPanelManager : PanelManager
{
    public SettingsPopUp SettingsPopUpPanel;
    public Button CloseButton;
    public UISoundButton SoundButton;
    public ConfigWindow ConfigWindow;

    ControlSettings _controlSettings;
    GameType _configMode;

    public override void Init()
    {
        base.Init();
        _controlSettings = new ControlSettings();
        _controlSettings.Init();
        // The stored flag is applied once, as the race scenes' appliers do, so the sound matches the button.
        if (_controlSettings.GetCurrentSettings().isMutted)
        {
            AudioController.Instance.Mute();
        }
        ShowSoundSetting();

        ConfigWindow.Init();
        CloseButton.onClick.AddListener(Deactivate);

        SettingsPopUpPanel.Init();
        SettingsPopUpPanel.PlaceThroughScreenSize(GetCanvasSize());
    }

    public override void Activate()
    {
        _canvas.enabled = true;
        SettingsPopUpPanel.PlayActivateAnimation();
        BaseUIManager.Instance.PopupActivated(true);
    }

    public override void Deactivate()
    {
        _controlSettings.SaveSettings();
        // Shrinks the popup so the next opening grows it again.
        SettingsPopUpPanel.PlayDeactivateAnimation();
        _canvas.enabled = false;
        BaseUIManager.Instance.PopupActivated(false);
    }

    /// <summary>
    /// The mute button's click (wired in the inspector).
    /// </summary>
    public void ChangeSoundSetting()
    {
        _controlSettings.SetIsSoundsMutted();
        ShowSoundSetting();
    }

    void ShowSoundSetting()
    {
        if (_controlSettings.GetCurrentSettings().isMutted)
        {
            SoundButton.SetMuteImage();
        }
        else
        {
            SoundButton.SetUnMuteImage();
        }
    }

    /// <summary>
    /// A mode's layout button (wired in the inspector with "Run", "Rope" or "Car") shows the window with that
    /// mode's stored layout.
    /// </summary>
    public void OpenConfigWindow(string mode)
    {
        _configMode = (GameType)Enum.Parse(typeof(GameType), mode);
        ModeControlSettingsContainer settings = _controlSettings.GetCurrentSettings();
        switch (_configMode)
        {
            case GameType.Run:
                ConfigWindow.UpdateButtonPosition(settings.RunControlSettings);
                break;
            case GameType.Rope:
                ConfigWindow.UpdateButtonPosition(settings.RopeControlSettings);
                break;
            case GameType.Car:
                ConfigWindow.UpdateButtonPosition(settings.CarControlSettings);
                break;
        }
        ConfigWindow.Activate(true);
    }

    /// <summary>
    /// The window's short revert button (wired in the inspector).
    /// </summary>
    public void ShortRevert()
    {
        ConfigWindow.ShortRevert();
        SetButtonConfigs();
    }

    /// <summary>
    /// The window's long revert button (wired in the inspector).
    /// </summary>
    public void LongRevert()
    {
        ConfigWindow.LongRevert();
        SetButtonConfigs();
    }

    /// <summary>
    /// Keeps the window's buttons' flags as the open mode's layout.
    /// </summary>
    void SetButtonConfigs()
    {
        UIButton up = ConfigWindow.UpButton;
        UIButton down = ConfigWindow.DownButton;
        UIButton powerup = ConfigWindow.PowerupButton;
        switch (_configMode)
        {
            case GameType.Run:
                _controlSettings.SetRunUpButtonConfig(up._isLongReverted, up._isShortReverted);
                _controlSettings.SetRunDownButtonConfig(down._isLongReverted, down._isShortReverted);
                _controlSettings.SetRunPowerupButtonConfig(powerup._isLongReverted, powerup._isShortReverted);
                break;
            case GameType.Rope:
                _controlSettings.SetRopeUpButtonConfig(up._isLongReverted, up._isShortReverted);
                _controlSettings.SetRopeDownButtonConfig(down._isLongReverted, down._isShortReverted);
                _controlSettings.SetRopePowerupButtonConfig(powerup._isLongReverted, powerup._isShortReverted);
                break;
            case GameType.Car:
                _controlSettings.SetCarUpButtonConfig(up._isLongReverted, up._isShortReverted);
                _controlSettings.SetCarDownButtonConfig(down._isLongReverted, down._isShortReverted);
                _controlSettings.SetCarPowerupButtonConfig(powerup._isLongReverted, powerup._isShortReverted);
                break;
        }
    }
}
