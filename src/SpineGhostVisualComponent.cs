using System.Collections;
using UnityEngine;
using Spine.Unity.Modules;

public class SpineGhostVisualComponent : PlayerVisualComponent
{
    private SkeletonGhost ghost;

	public override void Init(BasePlayer player)
	{
		base.Init(player);
        _visualEffectType = VisualEffectType.ghostEffect;
        ghost = GetComponentInChildren<SkeletonGhost>();
        // Ghosting starts off until a message turns it on.
        StopEffect();
	}

	public override void ApplyChanges(VisualComponentArgs componentArgs)
	{
		if (_visualEffectType == componentArgs.type)
		{
            bool isActive = (bool)componentArgs.extraInfo[0];

            if(isActive)
			{
                _playingTime = (float)componentArgs.extraInfo[1];
                // Restarting lets the new duration replace any running timer.
                StopCoroutine("PlayGhostEffect");
                StartCoroutine("PlayGhostEffect");
			}
            else
			{
                // The timer is cancelled so it cannot switch ghosting off again later.
                StopCoroutine("PlayGhostEffect");
                StopEffect();
			}
		}
	}

	IEnumerator PlayGhostEffect()
	{
        PlayEffect();
        yield return new WaitForSeconds(_playingTime);
        StopEffect();
	}

    /// <summary>
    /// Only the ghosting flag changes; the object's active state is left alone.
    /// </summary>
    public override void PlayEffect()
    {
        ghost.ghostingEnabled = true;
    }

    public override void StopEffect()
    {
        ghost.ghostingEnabled = false;
    }
}
