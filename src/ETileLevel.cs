/// <summary>
/// upper is 0, and numbers follow the order listed.
/// </summary>
public enum ETileLevel
{
    upper,
    mid,
    low
}
