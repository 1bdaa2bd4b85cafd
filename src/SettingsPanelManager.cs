using UnityEngine.UI;

/// <summary>
/// The settings popup of the menu (opened by the main menu's common button). Its controls are
/// objects of their own; the panel shows and hides its canvas and holds panel switches while open.
/// </summary>
public class SettingsPanelManager : PanelManager
{
    public Button CloseButton;

    public override void Init()
    {
        base.Init();
        CloseButton.onClick.AddListener(Deactivate);
    }

    public override void Activate()
    {
        _canvas.enabled = true;
        BaseUIManager.Instance.PopupActivated(true);
    }

    public override void Deactivate()
    {
        _canvas.enabled = false;
        BaseUIManager.Instance.PopupActivated(false);
    }
}
