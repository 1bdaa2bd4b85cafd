/// <summary>
/// One-shot visual that answers only to the lightning-strike effect type.
/// </summary>
public class LightningStrikeVisualComponent : OneShotPlayVisualComponent
{
	public override void Init(BasePlayer player)
	{
		base.Init(player);
		_visualEffectType = VisualEffectType.lightningStrike;
	}
}
