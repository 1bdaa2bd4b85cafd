public class VisualComponentArgs
{
    /// <summary>
    /// extraInfo is null when omitted; its layout depends on type.
    /// </summary>
    public VisualComponentArgs(VisualEffectType type, object[] parameters = null)
	{
        this.type = type;
        extraInfo = parameters;
	}

    public VisualEffectType type;
    public object[] extraInfo;
}
