/*
 * Holds the three on-screen buttons and their settings. Init sets up each button, then calls the
 * ApplySettings hook. UpdateButtonPosition passes each button its long and short reversal flags
 * from one mode's settings, and the mute flag is forwarded to the audio controller.
 */
using UnityEngine;

public class ControlSettingsApplier : MonoBehaviour
{
    public UIButton UpButton;
    public UIButton DownButton;
    public UIButton PowerupButton;

    [HideInInspector]
    public SettingsLoader _settingsLoader;

    public void Init()
    {
        UpButton.Init();
        DownButton.Init();
        PowerupButton.Init();

        ApplySettings();
    }

    /// <summary>
    /// Empty hook called at the end of Init; derived classes supply the real settings logic.
    /// </summary>
    public virtual void ApplySettings() { }

    public void UpdateButtonPosition(ModeControlSettings settings)
    {
        UpButton.UpdatePosition(settings.UpButtonConfig.isLongReverted, settings.UpButtonConfig.isShortReverted);
        DownButton.UpdatePosition(settings.DownButtonConfig.isLongReverted, settings.DownButtonConfig.isShortReverted);
        PowerupButton.UpdatePosition(settings.PowerupButtonConfig.isLongReverted, settings.PowerupButtonConfig.isShortReverted);
    }

    public void UpdateSoundSetting(bool isMutted)
    {
        if (isMutted)
        {
            FunRaceSounds.AudioController.Instance.Mute();
        }
        else
        {
            FunRaceSounds.AudioController.Instance.UnMute();
        }
    }
}
