/// <summary>
/// One-shot visual that answers only to the dust effect type.
/// </summary>
public class DustVisualComponent : OneShotPlayVisualComponent
{
	public override void Init(BasePlayer player)
	{
		base.Init(player);
		_visualEffectType = VisualEffectType.dust;
	}
}
