public class VisualComponentArgs
{
    /// <summary>
    /// extraInfo is empty when omitted; its layout depends on type.
    /// </summary>
    public VisualComponentArgs(VisualEffectType type, params object[] parameters)
	{
        this.type = type;
        extraInfo = parameters;
	}

    public VisualEffectType type;
    public object[] extraInfo;
}
