using System.Collections;
using FunRaceSounds;
using UnityEngine;
using UnityEngine.UI;

public class CountDownPanelManager : PanelManager
{
    public Image counterSprite;
    public Sprite counterThree;
    public Sprite counterTwo;
    public Sprite counterOne;

    public override void Init()
    {
        base.Init();
        // Each countdown step lasts this many seconds, so three, two, one takes 3 × 1 = 3 seconds
        // before the panel hides.
        _animationTime = 1f;
    }

    public override void Activate()
    {
        _canvas.enabled = true;
        // The coroutine is started by name, so this string must match the method name exactly;
        // renaming the method leaves it stale.
        StartCoroutine("CountDown");
    }

    public override void Deactivate()
    {
        _canvas.enabled = false;
    }

    private IEnumerator CountDown()
    {
        // A single WaitForSeconds is reused for all three steps.
        var waitTime = new WaitForSeconds(_animationTime);
        var soundPosition = Vector3.zero;

        counterSprite.sprite = counterThree;
        AudioController.Instance.PlaySound(SoundTypes.countDownThree, soundPosition);
        AudioController.Instance.PlaySound(SoundTypes.blink, soundPosition);
        yield return waitTime;

        counterSprite.sprite = counterTwo;
        AudioController.Instance.PlaySound(SoundTypes.countDownTwo, soundPosition);
        AudioController.Instance.PlaySound(SoundTypes.blink, soundPosition);
        yield return waitTime;

        counterSprite.sprite = counterOne;
        AudioController.Instance.PlaySound(SoundTypes.countDownOne, soundPosition);
        AudioController.Instance.PlaySound(SoundTypes.blink, soundPosition);
        yield return waitTime;

        Deactivate();
    }
}
