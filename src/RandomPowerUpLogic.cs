/*
 * Picks a random power-up for a racer, weighted by rank and by race half. At construction, each
 * lobby player is mapped to the power-up types their character unlocks at its level. SetupPool
 * turns a weight table summing to 100 into a shuffled 100-entry pool for one of ranks 1 to 4 and
 * one half. GetRandomPowerupForGeneral then draws from the matching pool, keeping only types the
 * player owns that differ from their last one. For the race leader, a draw must also pass the
 * subclass's CheckPowerUpAvailability.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class RandomPowerUpLogic
    {
        /// <summary>
        /// Eight pools, one for each rank from 1 to 4 and each race half. Each holds power-up type
        /// IDs repeated by weight and starts empty until SetupPool fills it.
        /// </summary>
        protected List<int> firstRankPoolForGeneralForFirstHalf;
        protected List<int> secondRankPoolForGeneralForFirstHalf;
        protected List<int> thirdRankPoolForGeneralForFirstHalf;
        protected List<int> fourthRankPoolForGeneralForFirstHalf;

        protected List<int> firstRankPoolForGeneralForSecondHalf;
        protected List<int> secondRankPoolForGeneralForSecondHalf;
        protected List<int> thirdRankPoolForGeneralForSecondHalf;
        protected List<int> fourthRankPoolForGeneralForSecondHalf;

        protected List<PowerUpWeightContainer> powerUpWeightContainers;

        /// <summary>
        /// Maps a player ID to the power-up types that player may receive; every draw is limited to
        /// this list.
        /// </summary>
        protected Dictionary<int, List<PowerUpType>> PlayerIdToPowerUpsDictionary;

        public RandomPowerUpLogic()
        {
            SetupBotPowerUpDictionary();
            
            firstRankPoolForGeneralForFirstHalf = new List<int>(100);
            secondRankPoolForGeneralForFirstHalf = new List<int>(100);
            thirdRankPoolForGeneralForFirstHalf = new List<int>(100);
            fourthRankPoolForGeneralForFirstHalf = new List<int>(100);

            firstRankPoolForGeneralForSecondHalf = new List<int>(100);
            secondRankPoolForGeneralForSecondHalf = new List<int>(100);
            thirdRankPoolForGeneralForSecondHalf = new List<int>(100);
            fourthRankPoolForGeneralForSecondHalf = new List<int>(100);
        }

        private void SetupBotPowerUpDictionary()
        {
            PlayerIdToPowerUpsDictionary = new Dictionary<int, List<PowerUpType>>();

            var lobbyPlayers = Singleton<SocketTCP>.Instance.playersInLobby;
            var characterList = CharacterManager.Instance.GetAllCharactersFromConfig();
            
            foreach (var lobbyPlayer in lobbyPlayers)
            {
                // The first entry for a player ID wins, and repeats in the lobby list are skipped.
                if (!PlayerIdToPowerUpsDictionary.ContainsKey(lobbyPlayer.GetPlayerID()))
                {
                    PlayerIdToPowerUpsDictionary.Add(lobbyPlayer.GetPlayerID(), 
                        ParsePlayerPowerUpData(characterList, lobbyPlayer.GetCharacterID(), lobbyPlayer.GetCharacterLevel()));    
                }
            }
        }
        
        private List<PowerUpType> ParsePlayerPowerUpData(List<CharacterInfo> characterList, int characterID, int characterLevel)
        {
            GameType gameType = Singleton<SocketTCP>.Instance.gameType;
            List<PowerUpType> powerUpList = new List<PowerUpType>();

            // Falls back to the first configured character when no ID matches; if several match,
            // the last one is used.
            CharacterInfo characterInfo = characterList[0];
            
            for (int i = 0; i < characterList.Count; i++)
            {
                if (characterList[i].id == characterID)
                {
                    characterInfo = characterList[i];
                }
            }

            CharacterInfoPowerUpParser characterInfoParser =  new CharacterInfoPowerUpParser(characterInfo, gameType);
            // Icon IDs from the parser are cast straight to PowerUpType, so they must share the
            // enum's values.
            List<IconInfo> iconInfos = characterInfoParser.GetPowerUpIds(characterLevel);

            for (int j = 0; j < iconInfos.Count; j++)
            {
                powerUpList.Add((PowerUpType)iconInfos[j].Id);
            }

            return powerUpList;
        }

        public virtual void SetupLogic(int playerCount)
        {
            // Rebuilds the player map from the current lobby, replacing the map made in the
            // constructor.
            SetupBotPowerUpDictionary();
        }

        public void SetupPool(int rank, List<PowerUpWeightContainer> powerUpWeightContainers, bool isFirstHalf)
        {
            // A table that doesn't sum to 100 is ignored and leaves the old pool in place, and so
            // does a rank outside 1 to 4.
            if (!ValidateWeights(powerUpWeightContainers))
            {
            }
            else
            {
                var pool = new List<int>(100);
                // Each type is added Weight times, so the pool has exactly 100 entries. For
                // example, Speeder 60 and Mine 40 give 60 Speeder IDs and 40 Mine IDs, a 60% and
                // 40% chance per draw.
                for (int i = 0; i < powerUpWeightContainers.Count; i++)
                {
                    for (int j = 0; j < powerUpWeightContainers[i].Weight; j++)
                    {
                        pool.Add((int) powerUpWeightContainers[i].powerUpType);
                    }
                }

                Shuffle(pool);

                if (isFirstHalf)
                {
                    if (rank == 1)
                    {
                        firstRankPoolForGeneralForFirstHalf = pool;
                    }
                    else if (rank == 2)
                    {
                        secondRankPoolForGeneralForFirstHalf = pool;
                    }
                    else if (rank == 3)
                    {
                        thirdRankPoolForGeneralForFirstHalf = pool;
                    }
                    else if (rank == 4)
                    {
                        fourthRankPoolForGeneralForFirstHalf = pool;
                    }
                }
                else
                {
                    if (rank == 1)
                    {
                        firstRankPoolForGeneralForSecondHalf = pool;
                    }
                    else if (rank == 2)
                    {
                        secondRankPoolForGeneralForSecondHalf = pool;
                    }
                    else if (rank == 3)
                    {
                        thirdRankPoolForGeneralForSecondHalf = pool;
                    }
                    else if (rank == 4)
                    {
                        fourthRankPoolForGeneralForSecondHalf = pool;
                    }
                }
            }
        }
        
        /// <summary>
        /// For Calculating Distribution of Collected Powerups
        /// </summary>
        public void RandomPowerUpTest(int playerId)
        {
            int number = 0;

            for (int i = 0; i < 100; i++)
            {
                List<PowerUpType> sPowerUps = PlayerIdToPowerUpsDictionary[(playerId)];
                int randomIndexForGeneral = Random.Range(0, sPowerUps.Count);
                var result = sPowerUps[randomIndexForGeneral];
                number++;
            }
        }
        
        public PowerUpType GetRandomPowerupForGeneral(int playerId, int rank, bool isFirstHalf)
        {
            List<PowerUpType> availablePowerups = PlayerIdToPowerUpsDictionary[(playerId)];

            int randomIndexForGeneral = Random.Range(0, availablePowerups.Count);
            PowerUpType randomPowerUpForGeneral = availablePowerups[randomIndexForGeneral];

            // The player's previous power-up is left out of weighted draws, so the same type isn't
            // given twice in a row.
            PowerUpType lastPowerupType = FunRaceGameController.Instance.GetPlayerWithID(playerId).lastPowerupType; 
            
            // Rank 0 skips the pools and returns the uniform pick from the player's own list, as
            // the fallback below also does.
            if (rank == 0)
            {
                return availablePowerups[randomIndexForGeneral];
            }

            List<int> rankPool;

            if (isFirstHalf)
            {
                if (rank == 1)
                {
                    rankPool = firstRankPoolForGeneralForFirstHalf;
                }
                else if (rank == 2)
                {
                    rankPool = secondRankPoolForGeneralForFirstHalf;
                }
                else if (rank == 3)
                {
                    rankPool = thirdRankPoolForGeneralForFirstHalf;
                }
                else
                {
                    // Any rank other than 1 to 3 uses the fourth-rank pool.
                    rankPool = fourthRankPoolForGeneralForFirstHalf;
                }
            }
            else
            {
                if (rank == 1)
                {
                    rankPool = firstRankPoolForGeneralForSecondHalf;
                }
                else if (rank == 2)
                {
                    rankPool = secondRankPoolForGeneralForSecondHalf;
                }
                else if (rank == 3)
                {
                    rankPool = thirdRankPoolForGeneralForSecondHalf;
                }
                else
                {
                    rankPool = fourthRankPoolForGeneralForSecondHalf;
                }
            }

            // Retries until a pool entry is one the player owns, differs from their last power-up
            // and, for the race leader, passes CheckPowerUpAvailability; if the pool has no such
            // entry the uniform pick is returned, and the index 0 to 99 assumes a full 100 entry
            // pool.
            bool isLeader = Map.Instance.GetPlayerDataResolver().GetRankingResolver().GetRacingPlayerRanking(playerId) == 1;
            // A pool that is still empty has no matching entry, so it also returns the uniform
            // pick.
            if (!rankPool.Exists(p => availablePowerups.Contains((PowerUpType)p) && (int)lastPowerupType != p && (!isLeader || CheckPowerUpAvailability((PowerUpType)p))))
            {
                return randomPowerUpForGeneral;
            }

            while (true)
            {
                int randomIndexForFirstPlace = Random.Range(0, 100);

                if (availablePowerups.Contains((PowerUpType)rankPool[randomIndexForFirstPlace]) && (int)lastPowerupType != rankPool[randomIndexForFirstPlace])
                {
                    var randomPowerUpForFirstPlace = (PowerUpType)rankPool[randomIndexForFirstPlace];

                    if (Map.Instance.GetPlayerDataResolver().GetRankingResolver().GetRacingPlayerRanking(playerId) == 1)
                    {
                        if (CheckPowerUpAvailability(randomPowerUpForFirstPlace)) 
                            return randomPowerUpForFirstPlace;
                    }
                    else
                    {
                        return randomPowerUpForFirstPlace;    
                    }
                }
            }
        }

        public abstract bool CheckPowerUpAvailability(PowerUpType powerUpType);

        /// <summary>
        /// Fisher-Yates shuffle in place. Random.Range with int bounds excludes the upper bound, so
        /// each slot swaps with itself or a later slot. For [1,2,3], slot 0 swaps with any of the
        /// three, then slot 1 swaps with slot 1 or 2.
        /// </summary>
        public void Shuffle(List<int> list)
        {
            int length = list.Count;
            for (int first = 0; first < length; first++)
            {
                int randomIndex = Random.Range(first, length);
                int temp = list[randomIndex];
                list[randomIndex] = list[first];
                list[first] = temp;
            }
        }

        /// <summary>
        /// Valid only when the weights total exactly 100, which matches the 0 to 99 draw index. For
        /// example, weights of 30, 30 and 30 sum to 90 and fail.
        /// </summary>
        public bool ValidateWeights(List<PowerUpWeightContainer> powerUpWeightContainers)
        {
            int total = 0;
            bool isValid = true;
            for (int i = 0; i < powerUpWeightContainers.Count; i++)
            {
                total = total + powerUpWeightContainers[i].Weight;
            }
            if (total != 100)
            {
                isValid = false;
            }

            return isValid;
        }
    }
