using UnityEngine;

/// <summary>
/// Init must run before ApplyChanges. The default ApplyChanges reads extraInfo[0] as a bool, so a
/// matching message without it throws.
/// </summary>
public class PlayerVisualComponent : MonoBehaviour
{
    protected BasePlayer playerReference;
    protected VisualEffectType _visualEffectType;
    protected ParticleSystem _particle;
    protected float _playingTime;

    public virtual void Init(BasePlayer player)
    {
        playerReference = player;
    }

    public virtual void ApplyChanges(VisualComponentArgs componentArgs)
    {
        if (_visualEffectType == componentArgs.type)
        {
            var isVisible = (bool)componentArgs.extraInfo[0];
            ChangeVisibilityOfEffect(isVisible);
        }
    }

    public void ChangeVisibilityOfEffect(bool isVisible)
    {
        if (!isVisible)
        {
            StopEffect();
        }
        else
        {
            PlayEffect();
        }
    }

    public virtual void PlayEffect()
    {
        gameObject.SetActive(true);
        // Subclasses that keep these defaults must set _particle in Init.
        _particle.Play();
    }

    public virtual void StopEffect()
    {
        _particle.Stop();
        gameObject.SetActive(false);
    }
}
