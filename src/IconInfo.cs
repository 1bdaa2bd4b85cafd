/// <summary>
/// An id with its game type, level, and a percentage held as a whole number.
/// </summary>
public struct IconInfo
{
    public int Id;
    public GameType Type;
    public int Level;
    public int Percentage;
}
