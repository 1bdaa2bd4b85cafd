/// <summary>
/// One-shot visual that answers only to the fall effect type.
/// </summary>
public class BigFallVisualComponent : OneShotPlayVisualComponent
{
	public override void Init(BasePlayer player)
	{
		base.Init(player);
		_visualEffectType = VisualEffectType.fallEffect;
	}
}
