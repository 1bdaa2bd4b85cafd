using FunRaceSounds;
using UnityEngine;

public class ShieldComponent : PlayerVisualComponent
{
    public override void Init(BasePlayer player)
    {
        base.Init(player);
        _visualEffectType = VisualEffectType.shield;
        _particle = GetComponent<ParticleSystem>();
    }

    /// <summary>
    /// The inherited ApplyChanges calls this or StopEffect from extraInfo[0].
    /// </summary>
    public override void PlayEffect()
    {
        gameObject.SetActive(true);
        AudioController.Instance.PlaySound(SoundTypes.shieldActivate,
            playerReference.objectTransform.position);
        _particle.Play();
    }

    public override void StopEffect()
    {
        // The deactivate sound plays on every stop, even if the shield was not shown.
        AudioController.Instance.PlaySound(SoundTypes.shieldDeactivate,
            playerReference.objectTransform.position);
        _particle.Stop();
        gameObject.SetActive(false);
    }
}
