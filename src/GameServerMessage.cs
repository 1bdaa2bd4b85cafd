/// <summary>
/// Plain data record for one decoded server event: its type, player, position and velocity, powerup
/// details, finish time and sequence number.
/// </summary>
public class GameServerMessage
{
    public GameServerMessageType type;
    public int playerID;
    public float posX;
    public float posY;
    public float velX;
    public float velY;
    public int powerupType;
    public int powerupEnumType;
    public int hitOwner;
    public long finishTime;
    public int finishPlace;
    public int powerupBoxID;
    public int powerupID;
    public int actionSequenceNo;
}
