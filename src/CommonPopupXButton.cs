using FunRaceSounds;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup close button that plays the close sounds on press and release.
/// </summary>
public class CommonPopupXButton : ButtonUIObject
{
    private Image _image;
    private Button _button;
    public override void Init()
    {
        base.Init();

        _image = GetComponent<Image>();
        _button = GetComponent<Button>();
    }

    public override void PlayOnClickSound()
    {
        AudioController.Instance.PlayUISound(SoundTypes.uiCloseDown);
    }

    public override void PlayReleaseSound()
    {
        AudioController.Instance.PlayUISound(SoundTypes.uiCloseUp);
    }
}
