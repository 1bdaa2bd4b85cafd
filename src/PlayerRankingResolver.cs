/*
 * Ranks a racing player by x position against the racing list of PlayerDataResolver.
 */
using UnityEngine;

public class PlayerRankingResolver
{
    private PlayerDataResolver dataResolver;

    public PlayerRankingResolver(PlayerDataResolver dataResolver)
    {
        this.dataResolver = dataResolver;
    }

    /// <summary>
    /// Rank is 1 plus the number of other racing players further right; ties are not counted, so
    /// tied players share a rank: at x 10 with others at 12, 15 and 8 the rank is 3.
    /// </summary>
    public int GetRacingPlayerRanking(int playerId)
    {
        int ranking = 1;

        BasePlayer player = FunRaceGameController.Instance.GetPlayerWithID(playerId);
        for (int i = 0; i < dataResolver.RacingPlayers.Count; i++)
        {
            if (player.playerID != dataResolver.RacingPlayers[i].playerID)
            {
                if (player.objectTransform.position.x < dataResolver.RacingPlayers[i].objectTransform.position.x)
                {
                    ranking += 1;
                }
            }
        }

        return ranking;
    }
}
