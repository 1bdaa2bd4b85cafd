/*
 * Serializable control settings: one mute flag, and one set of button configs for each of the run,
 * rope and car modes. Constructors fill every nested object, so a fresh container has three modes
 * whose buttons all start with both reversal flags false.
 */
using System;

[Serializable]
public class ModeControlSettingsContainer
{
    public bool isMutted;

    public ModeControlSettings RunControlSettings;
    public ModeControlSettings RopeControlSettings;
    public ModeControlSettings CarControlSettings;

    public ModeControlSettingsContainer()
    {
        RunControlSettings = new ModeControlSettings();
        RopeControlSettings = new ModeControlSettings();
        CarControlSettings = new ModeControlSettings();
    }
}

[Serializable]
public class ModeControlSettings
{
    public ButtonConfig PowerupButtonConfig;
    public ButtonConfig UpButtonConfig;
    public ButtonConfig DownButtonConfig;

    public ModeControlSettings()
    {
        PowerupButtonConfig = new ButtonConfig();
        UpButtonConfig = new ButtonConfig();
        DownButtonConfig = new ButtonConfig();
    }
}

[Serializable]
public class ButtonConfig
{
    public bool isLongReverted = false;
    public bool isShortReverted = false;

    public ButtonConfig() { }
}
