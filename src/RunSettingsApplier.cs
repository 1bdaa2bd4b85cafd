/// <summary>
/// Loads the saved control settings anew on each call, then applies the run mode's button layout
/// and the stored mute flag.
/// </summary>
public class RunSettingsApplier : ControlSettingsApplier {
    public override void ApplySettings()
    {
        _settingsLoader = new SettingsLoader();
        ModeControlSettingsContainer modeControlSettingsContainer = _settingsLoader.LoadSettings();
        UpdateButtonPosition(modeControlSettingsContainer.RunControlSettings);
        UpdateSoundSetting(modeControlSettingsContainer.isMutted);
    }
}
