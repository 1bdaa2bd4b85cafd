using UnityEngine;

/// <summary>
/// Uses the inherited ApplyChanges: extraInfo[0] turns the particles on or off.
/// </summary>
public class SlideVisualComponent : PlayerVisualComponent
{
	public override void Init(BasePlayer player)
    {
		base.Init(player);
        _visualEffectType = VisualEffectType.slide;
		_particle = GetComponent<ParticleSystem>();
	}
}
