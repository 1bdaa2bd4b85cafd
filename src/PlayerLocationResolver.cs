/*
 * Answers x-axis distance queries for one player, looked up by ID through FunRaceGameController,
 * against the racing players held by PlayerDataResolver and against the controlled player.
 */
using UnityEngine;

public class PlayerLocationResolver
{
    private PlayerDataResolver dataResolver;

    public PlayerLocationResolver(PlayerDataResolver dataResolver)
    {
        this.dataResolver = dataResolver;
    }

    /// <summary>
    /// Returns the smallest gap to a racing player ahead, or float.MaxValue when none is ahead: at
    /// x 10 with others at 12 and 15 it returns 2.
    /// </summary>
    public float GetDistanceWithFrontPlayer(int playerId)
    {
        float distanceWithNextPlayer = float.MaxValue;
        BasePlayer player = FunRaceGameController.Instance.GetPlayerWithID(playerId);
        for (int i = 0; i < dataResolver.RacingPlayers.Count; i++)
        {
            if (player.objectTransform.position.x < dataResolver.RacingPlayers[i].objectTransform.position.x)
            {
                float distance = dataResolver.RacingPlayers[i].objectTransform.position.x - player.objectTransform.position.x;
                if (distance < distanceWithNextPlayer)
                {
                    distanceWithNextPlayer = distance;
                }
            }
        }

        return distanceWithNextPlayer;
    }

    /// <summary>
    /// Returns the largest gap to a racing player behind, or float.MinValue when none is behind: at
    /// x 10 with others at 4 and 8 it returns 6.
    /// </summary>
    public float GetDistanceWithBackPlayer(int playerId)
    {
        float distanceWithBackPlayer = float.MinValue;

        BasePlayer player = FunRaceGameController.Instance.GetPlayerWithID(playerId);
        for (int i = 0; i < dataResolver.RacingPlayers.Count; i++)
        {
            if (player.objectTransform.position.x > dataResolver.RacingPlayers[i].objectTransform.position.x)
            {
                float distance = player.objectTransform.position.x - dataResolver.RacingPlayers[i].objectTransform.position.x;
                if (distance > distanceWithBackPlayer)
                {
                    distanceWithBackPlayer = distance;
                }
            }
        }

        return distanceWithBackPlayer;
    }

    /// <summary>
    /// The result is positive when the controlled player is further right than the given player.
    /// </summary>
    public float GetDistaceWithControlledPlayer(int playerId)
    {
        BasePlayer controlledPlayer = FunRaceGameController.Instance.GetControllingPlayer();
        BasePlayer player = FunRaceGameController.Instance.GetPlayerWithID(playerId);

        return controlledPlayer.objectTransform.position.x - player.objectTransform.position.x;
    }
}
