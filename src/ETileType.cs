/// <summary>
/// LeftAndRight is its own value, not a combination of flags.
/// </summary>
public enum ETileType
{
    Mid,
    Right,
    Left,
    LeftAndRight
}
