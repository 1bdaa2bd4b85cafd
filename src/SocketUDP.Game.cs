/// <summary>
/// What the game keeps on the UDP socket besides the connection.
/// </summary>
public partial class SocketUDP
{
    public int playerCountInRoom;
}
