/// <summary>
/// Ways of choosing vertex colors for generated terrain.
/// </summary>
public enum Ferr2DT_ColorType
{
    SolidColor,
    Gradient,
    DistanceGradient,
    PreserveVertColor
}
