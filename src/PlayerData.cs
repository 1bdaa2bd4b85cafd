using System;

/// <summary>
/// One racer of a GameData lobby; a bot is driven by the player whose playerid is botowner.
/// </summary>
[Serializable]
public class PlayerData
{
    public int playerid;
    public string userid;
    public string playername;
    public int characterid;
    public int characterlevel;
    public bool isbot;
    public int botowner;
    public int botlevel;
}
