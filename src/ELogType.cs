/// <summary>
/// Log categories, numbered 0 to 7 in the order listed.
/// </summary>
public enum ELogType
{
    common,
    gameplay,
    server,
    userInterface,
    ai,
    analytics,
    error,
    warning
}
