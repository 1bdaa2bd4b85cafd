using UnityEngine;

/// <summary>
/// Touch-control layout window holding the up, down and power-up buttons.
/// </summary>
public class ConfigWindow : MonoBehaviour
{
    public UIButton UpButton;
    public UIButton DownButton;

    public UIButton PowerupButton;

    private Canvas _window;

    public void Init()
    {
        _window = GetComponent<Canvas>();

        UpButton.Init();
        DownButton.Init();
        PowerupButton.Init();
    }

    /// <summary>
    /// The short revert applies only to the up and down buttons. The power-up button keeps its
    /// place.
    /// </summary>
    public void ShortRevert()
    {
        UpButton.ShortRevert();
        DownButton.ShortRevert();
    }

    public void LongRevert()
    {
        UpButton.LongRevert();
        DownButton.LongRevert();
        PowerupButton.LongRevert();
    }

    /// <summary>
    /// Toggles only the canvas, so the window object stays active.
    /// </summary>
    public void Activate(bool isActive)
    {
        _window.enabled = isActive;
    }

    /// <summary>
    /// Each button takes both flags from its own config.
    /// </summary>
    public void UpdateButtonPosition(ModeControlSettings settings)
    {
        UpButton.UpdatePosition(settings.UpButtonConfig.isLongReverted, settings.UpButtonConfig.isShortReverted);
        DownButton.UpdatePosition(settings.DownButtonConfig.isLongReverted, settings.DownButtonConfig.isShortReverted);
        PowerupButton.UpdatePosition(settings.PowerupButtonConfig.isLongReverted, settings.PowerupButtonConfig.isShortReverted);
    }
}
