/// <summary>
/// TCP action numbers that the code names (the other actions are written as numbers where they are used).
/// src does not give these numbers; they are this project's choice, and the server stand-in
/// (stubs/GameServer/Protocol.cs) uses the same.
/// </summary>
public enum Protocol
{
    Login = 150,
    RequestMatchMaking = 200,
    ResponseMatchCompleted = 201,
    RequestRobotGame = 202,
    RequestRoomLogin = 203,
    ResponseRoomLogin = 206,
    GameData = 207
}
