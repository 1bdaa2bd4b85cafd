/// <summary>
/// One-shot visual that answers only to the explosion effect type.
/// </summary>
public class ExplosionVisualComponent : OneShotPlayVisualComponent
{
	public override void Init(BasePlayer player)
	{
		base.Init(player);
		_visualEffectType = VisualEffectType.explosion;
	}
}
