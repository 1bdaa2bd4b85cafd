// Stand-in of the game's server: the TCP action numbers it speaks. The client's own names for the numbers
// that src leaves to its missing Protocol enum are in src/Protocol.cs; the two lists must agree.
namespace GameServer
{
    public enum Protocol
    {
        Handshake = 0,            // client -> server empty, answered with 0 (empty)
        Secret = 1,               // server -> client int32 secret, first frame of a connection
        AnalyticsRecord = 99,
        Login = 150,              // format 4 (AES JSON) both ways
        ChangeName = 151,
        TutorialDone = 153,
        CharacterConfig = 161,
        ChestConfig = 162,
        EconomyConfig = 163,
        PowerConfig = 164,
        SkillConfig = 165,
        MarketConfig = 166,
        PowerWeightConfig = 167,
        MissionConfig = 168,
        UserInfo = 170,
        ChestSlots = 171,
        ActivateChest = 172,
        OpenChest = 173,
        OpenChestWithDiamond = 174,
        BuyBundle = 175,
        Inventory = 180,
        UpgradeCharacter = 181,
        SelectCharacter = 182,
        PlayerMissions = 190,
        MissionReward = 191,
        RequestMatchMaking = 200,
        ResponseMatchCompleted = 201,
        RequestRobotGame = 202,
        RequestRoomLogin = 203,
        OnlineCounts = 204,
        LeaveRoom = 205,
        ResponseRoomLogin = 206,
        GameData = 207,
        CreateSocialRoom = 306,
        FindSocialRoom = 307,
        JoinSocialRoom = 308,
        StartSocialRoom = 1003,
        PlayerJoined = 1004,
        PlayerLeft = 1005,
        BotGameResult = 1010,
        Position = 5001,          // UDP
        InGameAction = 5002,      // bytes; the server's own: 0x07 finish [7][racer][i64 ms], 0x0A box taken [0x0A][racer][box]
        PowerUpGranted = 5003,    // {playerid, pID}
        BotTakeover = 5200,       // {botownerid, botplayerid, botlevel, posx, posy, velx, vely}
        PlayerDisconnected = 5501,
        Ready = 5503,
        Countdown = 5504,
        Go = 5505,
        RaceEnd = 5506,
        UdpEcho = 3,              // UDP: server -> client, echoed back by the client
        UdpPing = 4,              // UDP: client -> server, echoed back by the server
        UdpHello = 6              // UDP: client -> server after the handshake
    }
}
