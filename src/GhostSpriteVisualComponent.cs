/// <summary>
/// Turns on the player's ghost effect for a matching visual change; nothing in this class turns it
/// off.
/// </summary>
public class GhostSpriteVisualComponent : PlayerVisualComponent
{
	public override void Init(BasePlayer player)
	{
		base.Init(player);
		_visualEffectType = VisualEffectType.ghostEffect;
	}

	public override void ApplyChanges(VisualComponentArgs componentArgs)
	{
		if (_visualEffectType == componentArgs.type)
		{
			playerReference.SetIsGhostEffectActive(value: true);
		}
	}
}
