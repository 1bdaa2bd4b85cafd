/*
 * Keeps one in-memory set of control settings per mode, plus a mute flag, loaded once in Init and
 * written back only when SaveSettings is called. The run, rope and car setters each overwrite the
 * long-press and short-press revert flags of one button. The mute toggle also drives the shared
 * audio controller. Init must run first, since the setters, the toggle and SaveSettings all use
 * the fields it assigns.
 */
using UnityEngine;

public class ControlSettings
{
    SettingsSaver _settingsSaver;
    SettingsLoader _settingsLoader;
    ModeControlSettingsContainer _currentSettings;
    /// <summary>
    /// Creates the loader and saver and loads the stored container. Calling it again replaces any
    /// unsaved changes with the loaded settings.
    /// </summary>
    public void Init()
    {
        _settingsLoader = new SettingsLoader();
        _settingsSaver = new SettingsSaver();
        _currentSettings = _settingsLoader.LoadSettings();
    }

    /// <summary>
    /// Flips the stored flag rather than taking a value, then applies the new state to the audio
    /// controller singleton, so two calls return to the starting state.
    /// </summary>
    public void SetIsSoundsMutted()
    {
        _currentSettings.isMutted = !_currentSettings.isMutted;

        if(_currentSettings.isMutted)
        {
            FunRaceSounds.AudioController.Instance.Mute();
        }
        else
        {
            FunRaceSounds.AudioController.Instance.UnMute();
        }
    }

    /// <summary>
    /// Changes stay in memory until SaveSettings. The rope and car setters below follow the same
    /// pattern for their mode's buttons.
    /// </summary>
    public void SetRunPowerupButtonConfig(bool isLongReverted, bool isShortReverted)
    {
        _currentSettings.RunControlSettings.PowerupButtonConfig.isLongReverted = isLongReverted;
        _currentSettings.RunControlSettings.PowerupButtonConfig.isShortReverted = isShortReverted;
    }

    public void SetRunUpButtonConfig(bool isLongReverted, bool isShortReverted)
    {
        _currentSettings.RunControlSettings.UpButtonConfig.isLongReverted = isLongReverted;
        _currentSettings.RunControlSettings.UpButtonConfig.isShortReverted = isShortReverted;
    }

    public void SetRunDownButtonConfig(bool isLongReverted, bool isShortReverted)
    {
        _currentSettings.RunControlSettings.DownButtonConfig.isLongReverted = isLongReverted;
        _currentSettings.RunControlSettings.DownButtonConfig.isShortReverted = isShortReverted;
    }

    public void SetRopePowerupButtonConfig(bool isLongReverted, bool isShortReverted)
    {
        _currentSettings.RopeControlSettings.PowerupButtonConfig.isLongReverted = isLongReverted;
        _currentSettings.RopeControlSettings.PowerupButtonConfig.isShortReverted = isShortReverted;
    }

    public void SetRopeUpButtonConfig(bool isLongReverted, bool isShortReverted)
    {
        _currentSettings.RopeControlSettings.UpButtonConfig.isLongReverted = isLongReverted;
        _currentSettings.RopeControlSettings.UpButtonConfig.isShortReverted = isShortReverted;
    }

    public void SetRopeDownButtonConfig(bool isLongReverted, bool isShortReverted)
    {
        _currentSettings.RopeControlSettings.DownButtonConfig.isLongReverted = isLongReverted;
        _currentSettings.RopeControlSettings.DownButtonConfig.isShortReverted = isShortReverted;
    }

    public void SetCarPowerupButtonConfig(bool isLongReverted, bool isShortReverted)
    {
        _currentSettings.CarControlSettings.PowerupButtonConfig.isLongReverted = isLongReverted;
        _currentSettings.CarControlSettings.PowerupButtonConfig.isShortReverted = isShortReverted;
    }

    public void SetCarUpButtonConfig(bool isLongReverted, bool isShortReverted)
    {
        _currentSettings.CarControlSettings.UpButtonConfig.isLongReverted = isLongReverted;
        _currentSettings.CarControlSettings.UpButtonConfig.isShortReverted = isShortReverted;
    }

    public void SetCarDownButtonConfig(bool isLongReverted, bool isShortReverted)
    {
        _currentSettings.CarControlSettings.DownButtonConfig.isLongReverted = isLongReverted;
        _currentSettings.CarControlSettings.DownButtonConfig.isShortReverted = isShortReverted;
    }

    /// <summary>
    /// Callers see the state left by the last Init, setter, toggle or ResetControls, whether saved
    /// or not.
    /// </summary>
    public ModeControlSettingsContainer GetCurrentSettings()
    {
        return _currentSettings;
    }

    public void SaveSettings()
    {
        _settingsSaver.SaveSettings(_currentSettings);
    }

    /// <summary>
    /// Replaces the whole container, mute flag included, without saving or calling the audio
    /// controller. Actual sound may therefore not match the new flag until the next toggle.
    /// </summary>
    public void ResetControls()
    {
        _currentSettings = new ModeControlSettingsContainer();
    }
}
