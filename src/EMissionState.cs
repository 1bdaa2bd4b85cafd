/// <summary>
/// Inactive is 0, the default value of a field of this type.
/// </summary>
public enum EMissionState
{
    Inactive,
    Ongoing,
    Done
}
