using UnityEngine;

/// <summary>
/// Values are fixed at construction; the only change allowed afterwards is marking the player as a
/// bot.
/// </summary>
[System.Serializable]
public class LobbyPlayer  {

    // this class is a container for all parameters need to represend a player entity in lobby panel

    private int playerID;
    private bool controlledPlayer;
    private string playerName;
    private int characterID;
    private int characterLevel;
    private bool isBot;
    private int botOwnerID;
    private string userID;
    private int botLevel;

    public LobbyPlayer(int id, string userID, bool myPlayer, string playerName, int characterID,int characterLevel, bool isBot, int botOwnerID, int botLevel)
    {
        this.playerID = id;
        // myPlayer is stored as controlledPlayer and read back through IsMyPlayer.
        this.controlledPlayer = myPlayer;
        this.playerName = playerName;
        this.characterID = characterID;
        this.isBot = isBot;
        this.botOwnerID = botOwnerID;
        this.userID = userID;
        this.characterLevel = characterLevel;
        this.botLevel = botLevel;
    }

    public int GetPlayerID()
    {
        return this.playerID;
    }

    public string GetUserID()
    {
        return this.userID;
    }

    public bool IsMyPlayer()
    {
        return this.controlledPlayer;
    }

    public string GetPlayerName()
    {
        return this.playerName;
    }

    public int GetCharacterID()
    {
        return this.characterID;
    }

    public int GetCharacterLevel()
    {
        return characterLevel;
    }

    public bool IsBotPlayer()
    {
        return this.isBot;
    }

    public int BotOwnerID()
    {
        return botOwnerID;
    }

    public int GetBotLevel()
    {
        return botLevel;
    }
    /// <summary>
    /// One-way: nothing here clears the bot flag.
    /// </summary>
    public void SetIsBotPlayer()
    {
        isBot = true;
    }

}
