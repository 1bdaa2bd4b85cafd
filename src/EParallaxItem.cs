/// <summary>
/// Kinds of background items used for parallax layers.
/// </summary>
public enum EParallaxItem
{
    Tree,
    Cloud,
    Mountain
}
