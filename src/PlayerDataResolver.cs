/*
 * Tracks which players are still racing. The constructor copies the game controller's player list
 * into AllPlayers and RacingPlayers, creates the location and ranking resolvers over this
 * instance, and subscribes so that a finish event moves the player into FinishedPlayers.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerDataResolver
{
    public List<BasePlayer> AllPlayers;
    public List<BasePlayer> RacingPlayers;
    public List<BasePlayer> FinishedPlayers;

    private PlayerLocationResolver playerLocationResolver;
    private PlayerRankingResolver playerRankingResolver;

    public PlayerDataResolver()
    {
        SetupAllPlayerList();
        SetupRacingPlayerList();
        FinishedPlayers = new List<BasePlayer>();

        playerLocationResolver = new PlayerLocationResolver(this);
        playerRankingResolver = new PlayerRankingResolver(this);

        // This class is not a MonoBehaviour, so its owner must call OnDestroy to detach this
        // handler from the static event.
        EventManager.OnPlayerFinished += EventManager_OnPlayerFinished;
    }

    public void OnDestroy()
    {
        EventManager.OnPlayerFinished -= EventManager_OnPlayerFinished;
    }

    private void SetupAllPlayerList()
    {
        // The entries are copied into a new list, so later changes to the controller's list do not
        // alter AllPlayers.
        List<BasePlayer> tempPlayersList = FunRaceGameController.Instance.players;
        AllPlayers = new List<BasePlayer>();

        for (int i = 0; i < tempPlayersList.Count; i++)
        {
            AllPlayers.Add(tempPlayersList[i]);
        }
    }

    private void SetupRacingPlayerList()
    {
        RacingPlayers = new List<BasePlayer>();

        for (int i = 0; i < AllPlayers.Count; i++)
        {
            RacingPlayers.Add(AllPlayers[i]);
        }
    }

    private void EventManager_OnPlayerFinished(BasePlayer player)
    {
        // A player who has already been moved, or who was never listed, is ignored, so a repeated
        // finish event adds no duplicate.
        if (RacingPlayers.Contains(player))
        {
            RacingPlayers.Remove(player);
            FinishedPlayers.Add(player);
        }
    }

    public PlayerLocationResolver GetLocationResolver()
    {
        return playerLocationResolver;
    }

    public PlayerRankingResolver GetRankingResolver()
    {
        return playerRankingResolver;
    }

    public int GetRacingPlayersCount()
    {
        return RacingPlayers.Count;
    }
}
