/// <summary>
/// The two upper corners take 0 and 1, and the lower ones take 2 and 3.
/// </summary>
public enum ECorner
{
    upperRight,
    upperLeft,
    lowerRight,
    lowerLeft
}
