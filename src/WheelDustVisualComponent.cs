using System.Collections;
using UnityEngine;

public class WheelDustVisualComponent : OneShotPlayVisualComponent
{
    public bool IsFront;

    public override void Init(BasePlayer player)
    {
        base.Init(player);
        _visualEffectType = VisualEffectType.dust;
        // Each dust burst lasts one second.
        _playingTime = 1f;
    }

    public override void ApplyChanges(VisualComponentArgs componentArgs)
    {
        if (_visualEffectType == componentArgs.type)
        {
            // extraInfo[0] names the wheel; only the matching one plays.
            bool isFront = (bool)componentArgs.extraInfo[0];

            if (IsFront == isFront)
                PlayEffect();
        }
    }

    public override void PlayEffect()
    {
        // A replay restarts at this wheel's current position.
        StopCoroutine("PlayAnim");
        StartCoroutine("PlayAnim");
    }

    IEnumerator PlayAnim()
    {
        _particle.gameObject.SetActive(true);
        _particle.transform.position = transform.position;
        _particle.Play();
        yield return new WaitForSeconds(_playingTime);
        StopEffect();
    }
}
