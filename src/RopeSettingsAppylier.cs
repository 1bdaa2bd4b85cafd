/// <summary>
/// Loads the saved control settings anew on each call, then applies the rope mode's button layout
/// and the stored mute flag.
/// </summary>
public class RopeSettingsAppylier: ControlSettingsApplier
{
    public override void ApplySettings()
    {
        _settingsLoader = new SettingsLoader();
        ModeControlSettingsContainer modeControlSettingsContainer = _settingsLoader.LoadSettings();
        UpdateButtonPosition(modeControlSettingsContainer.RopeControlSettings);
        UpdateSoundSetting(modeControlSettingsContainer.isMutted);
    }
}
