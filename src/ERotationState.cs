/// <summary>
/// none is 0, so a default value means no rotation.
/// </summary>
public enum ERotationState
{
    none,
    right,
    left
}
