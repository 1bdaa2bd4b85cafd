/// <summary>
/// ceil is 0, and numbers follow the order listed.
/// </summary>
public enum ERopePlayerMovementArea
{
    ceil,
    safetyArea,
    ground,
    space
}
