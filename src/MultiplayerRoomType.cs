/// <summary>
/// The roomtype of a GameConnectionInfo: RoomManager reads 1 as a real match, 2 as an open room (with bots)
/// and 3 as a robot game (a bot game); a social room is none of these.
/// </summary>
public enum MultiplayerRoomType
{
    REAL_ROOM = 1,
    OPEN_ROOM = 2,
    ROBOT_ROOM = 3,
    SOCIAL_ROOM = 4
}
