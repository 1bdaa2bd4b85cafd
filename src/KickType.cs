/// <summary>
/// Values follow declaration order, so inserting an entry shifts every later number.
/// </summary>
public enum KickType
{
    AFKPosition,
    AFKButton,
    Hack,
    BadConnection,
    Troll
}
