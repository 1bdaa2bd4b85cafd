/// <summary>
/// BASE EVENT MANAGER CLASS FOR LORD BASE ENGINE
/// </summary>
public abstract class BaseEventManager : LB_BaseGameObject
{
    protected BaseEventManager()
    {
    }

    /// <summary>
    /// ABSTRACT METHOD. THIS METHOD MUST OVERRIDE BY DERIVED CLASSES.
    /// </summary>
	protected abstract void Notify();

    /// <summary>
    /// Each update tick delivers the pending events by calling Notify.
    /// </summary>
    public override void LB_Update()
    {
        Notify();
    }
}
