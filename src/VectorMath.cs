/// <summary>
/// Vector helper that TileManager creates in Init; no members are used yet.
/// </summary>
public class VectorMath
{
}
