using System.Collections;
using UnityEngine;

public class RebornProtectionVisualComponent : PlayerVisualComponent
{
    public override void Init(BasePlayer player)
    {
        base.Init(player);
        _visualEffectType = VisualEffectType.reborn;
    }

    public override void ApplyChanges(VisualComponentArgs componentArgs)
    {
        if (_visualEffectType == componentArgs.type)
        {
            _playingTime = (float)componentArgs.extraInfo[0];
            PlayEffect();
        }
    }

    public override void PlayEffect()
    {
        StartCoroutine("MakeTheCharachterAlive");
    }

    IEnumerator MakeTheCharachterAlive()
    {
        int stepCount = 10;
        // Example: 1 s / 10 = 0.1 s per wait. Each step waits twice, so the flash lasts twice
        // _playingTime, 2 s for 1.
        float waitTime = _playingTime / stepCount;
        WaitForSeconds wait = new WaitForSeconds(waitTime);

        // The player is alive again at once; only the protection lasts until the flash ends.
        MakeAlive();

        for (int i = 0; i < stepCount; i++)
        {
            ChangeCharacterColor(Color.cyan);
            yield return wait;

            ChangeCharacterColor(Color.white);
            yield return wait;
        }

        playerReference.SetHasRebornProtection(false);

        yield return null;
    }    

    /// <summary>
    /// The base does nothing; subclasses tint or revive their own kind of character.
    /// </summary>
    public virtual void ChangeCharacterColor(Color color)
    {
    }


    public virtual void MakeAlive()
    {
    }
}
