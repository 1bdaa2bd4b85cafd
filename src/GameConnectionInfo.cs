/// <summary>
/// The room a match or a social room put the player in: gametype is a GameType number, gamemap the map
/// number as text.
/// </summary>
public class GameConnectionInfo
{
    public string iid;
    public int gametype;
    public int roomsize;
    public int roomtype;
    public string gamemap;
}
