using System;
using System.Collections.Generic;

/// <summary>
/// The server's game message (read with JsonUtility); type "game-ready" carries the lobby, in which the
/// local player is the one whose playerid is playerno.
/// </summary>
[Serializable]
public class GameData
{
    public string gameid;
    public int playerno;
    public string type;
    public List<PlayerData> playerlist;

    public GameData()
    {
        playerlist = new List<PlayerData>();
    }
}
