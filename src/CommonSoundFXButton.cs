using FunRaceSounds;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Same press sound as the other close buttons, but a different release sound.
/// </summary>
public class CommonSoundFXButton : ButtonUIObject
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
        AudioController.Instance.PlayUISound(SoundTypes.uiCloseUpX);
    }
}
