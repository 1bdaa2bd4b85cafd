using FunRaceSounds;
using UnityEngine;
using UnityEngine.UI;

public class CommonButton : ButtonUIObject
{
    public Sprite CloseSprite;
    public Sprite SettingsSprite;

    private Image _image;
    private Button _button;
    public override void Init()
    {
        base.Init();

        _image = GetComponent<Image>();
        _button = GetComponent<Button>();
    }

    /// <summary>
    /// Fetches the Button itself when empty, so it also works if called before Init.
    /// </summary>
    public Button GetButton()
    {
        if(_button == null)
        {
            _button = GetComponent<Button>();
        }

        return _button;
    }

    public void SetSettingsSprite()
    {
        _image.sprite = SettingsSprite;
    }

    public void SetCloseSprite()
    {
        _image.sprite = CloseSprite;
    }

    public override void PlayOnClickSound()
    {
        AudioController.Instance.PlayUISound(SoundTypes.uiCloseDown);
    }

    public override void PlayReleaseSound()
    {
        AudioController.Instance.PlayUISound(SoundTypes.uiCloseUp);
    }

    /// <summary>
    /// The main menu shows the settings icon; every other menu shows the close icon.
    /// </summary>
    public override void ApplyPanelSettings(EMenu menu)
    {
        if (menu == EMenu.main)
        {
            SetSettingsSprite();
        }
        else
        {
            SetCloseSprite();
        }
    }
}
