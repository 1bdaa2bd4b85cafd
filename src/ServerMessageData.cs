/*
 * Plain data classes for server messages: bot finish results, car and player positions with
 * velocities, and the end-of-race result with places and rewards. The classes marked Serializable
 * have only public fields and a parameterless constructor, so Unity's JSON serializer can fill
 * them. The others are built through their constructors.
 */
using System;
using System.Collections.Generic;

public class BotFinishInfo
{
    public int playerid;
    public float time;
    public string userid;
    public bool iskicked;

    /// <summary>
    /// The disconnected argument is stored in iskicked.
    /// </summary>
    public BotFinishInfo(int playerID, float time, string userID, bool disconnected)
    {
        playerid = playerID;
        this.time = time;
        userid = userID;
        iskicked = disconnected;
    }
}

public class CarPlayerServerPosition
{
    public int playerID;
    public float posX;
    public float posY;
    public float velX;
    public float velY;
    public float rotation;
    public float angularVel;
    public float frontWheelVel;
    public float rearWheelVel;

    public CarPlayerServerPosition(int playerID, float posX, float posY, float velX, float velY, float rotation, float angularVel, float frontWheelVel, float rearWheelVel)
    {
        this.playerID = playerID;
        this.posX = posX;
        this.posY = posY;
        this.velX = velX;
        this.velY = velY;
        this.rotation = rotation;
        this.angularVel = angularVel;
        this.frontWheelVel = frontWheelVel;
        this.rearWheelVel = rearWheelVel;
    }
}

[Serializable]
public class EndMessage
{
    public string status;
    public List<Places> places;
    public bool reward;

    /// <summary>
    /// Starting places as an empty list means a message with no places still has a list to iterate.
    /// </summary>
    public EndMessage()
    {
        places = new List<Places>();
    }
}

[Serializable]
public class Places
{
    public int playerid;
    public int position;
    public bool reward;
    public List<RewardItem> rewardlist;
    public float time;
    /// <summary>
    /// Unlike BotFinishInfo, userid here is an int.
    /// </summary>
    public int userid;
}

public class PlayerServerPosition
{
    public int playerID;
    public float posX;
    public float posY;
    public float velX;
    public float velY;

    public PlayerServerPosition(int playerID, float posX, float posY, float velX, float velY)
    {
        this.playerID = playerID;
        this.posX = posX;
        this.posY = posY;
        this.velX = velX;
        this.velY = velY;
    }
}

[Serializable]
public class RewardItem
{
    public int itemtype;
    public int itemid;
    public int itemcount;
}
