/// <summary>
/// One-shot visual that answers only to the change-size effect type.
/// </summary>
public class ChangeSizeVisualComponent : OneShotPlayVisualComponent
{
	public override void Init(BasePlayer player)
	{
		base.Init(player);
		_visualEffectType = VisualEffectType.changeSize;
	}
}
