/*
 * Ranks racers in the shared FunRaceGameController player list. Each Update sorts them by x
 * position, furthest first, and numbers them from 1. RankForGameEnd sorts them by finish time,
 * fastest first, and records each final place and time.
 */
using System;
using UnityEngine;

public class RankingManager
{
    public RankingManager()
    {

    }
        
        /// <summary>
        /// Orders players by position; the player furthest ahead comes first.
        /// </summary>
        private int ComparePlayersByPosition(BasePlayer x, BasePlayer y)
        {
                if (FloatComparisonHelper.FloatComparison.definitelyGreaterThan(x.GetPosition().x, y.GetPosition().x))
                {
                    return -1;
                }
                else if (FloatComparisonHelper.FloatComparison.definitelyLessThan(x.GetPosition().x, y.GetPosition().x))
                {
                    return 1;
                }
                else
                {
                    return 0;
                }

        }

        /// <summary>
        /// An earlier finish time sorts first; times within the helper's tolerance count as equal.
        /// </summary>
        private int ComparePlayersByFinishTime(BasePlayer x, BasePlayer y)
        {
            if (FloatComparisonHelper.FloatComparison.definitelyLessThan(x.finishTime, y.finishTime))
            {
                return -1;
            }
            else if (FloatComparisonHelper.FloatComparison.definitelyGreaterThan(x.finishTime, y.finishTime))
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        public void RankForGameEnd()
        {
            var funRacePlayers = FunRaceGameController.Instance.players;
            // Sorts the controller's own list in place, so its order changes for every other user
            // of that list.
            funRacePlayers.Sort(ComparePlayersByFinishTime);
            int playerCount = FunRaceGameController.Instance.players.Count;
            for (int i = 0; i < playerCount; ++i)
            {
                funRacePlayers[i].SetEndInfo(i + 1,
                    funRacePlayers[i].finishTime / 1000.0f);
            }
            
        }

        public void  Update()
        {
            var funRacePlayers = FunRaceGameController.Instance.players;
            // List.Sort is unstable, so players tied within tolerance may swap ranks between
            // calls.
            funRacePlayers.Sort(ComparePlayersByPosition);
            int playerCount = FunRaceGameController.Instance.players.Count;

            for (int i = 0; i < playerCount; ++i)
            {
                funRacePlayers[i].SetRank(i + 1);
            }
        }
}
