/// <summary>
/// None is 100, apart from the four directions at 0 to 3. A default value therefore means Top.
/// </summary>
public enum Ferr2DT_TerrainDirection
{
    Top,
    Left,
    Right,
    Bottom,
    None = 100
}
