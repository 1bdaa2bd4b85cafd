namespace Coffee.UIExtensions
{
    /// <summary>
    /// None is 0 and so the default here, as in EffectMode and ShadowStyle.
    /// </summary>
    public enum BlurMode
    {
        None,
        FastBlur,
        MediumBlur,
        DetailBlur
    }

    /// <summary>
    /// Multiply comes first and is therefore the default ColorMode.
    /// </summary>
    public enum ColorMode
    {
        Multiply,
        Fill,
        Add,
        Subtract
    }

    public enum EffectArea
    {
        RectTransform,
        Fit,
        Character
    }

    public enum EffectMode
    {
        None,
        Grayscale,
        Sepia,
        Nega,
        Pixel
    }

    public interface IParameterTexture
    {
        int parameterIndex { get; set; }
        ParameterTexture ptex { get; }
    }

    public enum ShadowStyle
    {
        None,
        Shadow,
        Outline,
        Outline8,
        Shadow3
    }
}
