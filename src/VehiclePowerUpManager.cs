/*
 * Configures and dispatches the car power-ups. Its Init methods build one pooled instance of each
 * of the nine car power-up types, plus per-type reaction thresholds and effect times. UsePowerUp
 * runs a pooled power-up for the local player, a remote player or an AI, starts the UI cooldown
 * and reports uses to the server. GetRandomPowerup picks or accepts a power-up, marks it as new
 * the first time a levelled character receives one listed for its level, and updates the power-up
 * button through PowerupUIController.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VehiclePowerUpManager : BasePowerupManager
{
    [Space(5f)]
    [Header("Mode Prefabs")]
    public GameObject UnBalancerPrefab;
    public GameObject MinimilisationPrefab;
    public GameObject NitroPowerUpPrefab;

    /// <summary>
    /// Returns 0 for any type missing from the threshold table. Example: CarMissile gives 2 and
    /// CarSpeeder gives 0.
    /// </summary>
    public override float GetReactionThreshold(PowerUpType powerUpEnum)
    {
        float threshold = 0;

        if (_powerupReactionThreshold.ContainsKey(powerUpEnum))
        {
            threshold = _powerupReactionThreshold[powerUpEnum];
        }

        return threshold;
    }

    public override void DeactivatePowerUpObject(PowerUpType powerUpEnum, GameObject go)
    {
        // Only CarMine is routed to its pooled power-up's Deactivate. Every other type returns
        // without doing anything.
        switch (powerUpEnum)
        {
            case PowerUpType.CarMine:
                {
                    GameObject powerUp = _powerupPool[powerUpEnum];
                    powerUp.GetComponent<PowerUp>().Deactivate(go);
                    break;
                }
            default:
                break;
        }
    }

    public override void InitPowerupPool()
    {
        // One instance per type, each created and initialised by GeneratePowerup. A single pooled
        // object therefore serves every use of its type.
        _powerupPool = new Dictionary<PowerUpType, GameObject>
        {
            {PowerUpType.CarSpeeder, GeneratePowerup(PowerUpType.CarSpeeder)},
            {PowerUpType.CarMine, GeneratePowerup(PowerUpType.CarMine)},
            {PowerUpType.CarFreeze, GeneratePowerup(PowerUpType.CarFreeze)},
            {PowerUpType.CarShield,GeneratePowerup(PowerUpType.CarShield)},
            {PowerUpType.CarTeleport,GeneratePowerup(PowerUpType.CarTeleport)},
            {PowerUpType.CarMissile,GeneratePowerup(PowerUpType.CarMissile)},
            {PowerUpType.CarUnbalancer,GeneratePowerup(PowerUpType.CarUnbalancer)},
            {PowerUpType.CarMinimalisation,GeneratePowerup(PowerUpType.CarMinimalisation)},
            {PowerUpType.CarNitro,GeneratePowerup(PowerUpType.CarNitro)}
        };
    }

    public override void InitPowerupReactionThresholds()
    {
        // Freeze, teleport and missile get a 2-second reaction threshold. All other types get 0.
        _powerupReactionThreshold = new Dictionary<PowerUpType, float>
        {
            {PowerUpType.CarSpeeder,0},
            {PowerUpType.CarMine,0},
            {PowerUpType.CarFreeze,2},
            {PowerUpType.CarShield,0},
            {PowerUpType.CarTeleport,2f},
            {PowerUpType.CarMissile,2f},
            {PowerUpType.CarUnbalancer,0},
            {PowerUpType.CarMinimalisation,0},
            {PowerUpType.CarNitro,0}
        };
    }

    public override void InitPowerupEffectTimes()
    {
        // Per-type effect times. Shield is the longest at 5 s, while speeder, teleport and
        // unbalancer have 0.
        _powerUpEffectTime = new Dictionary<PowerUpType, float>
        {
            {PowerUpType.CarSpeeder,0},
            {PowerUpType.CarMine,0.7f},
            {PowerUpType.CarFreeze,.7f},
            {PowerUpType.CarShield,5f},
            {PowerUpType.CarTeleport,0},
            {PowerUpType.CarMissile,1.5f},
            {PowerUpType.CarUnbalancer,0},
            {PowerUpType.CarMinimalisation,0.7f},
            {PowerUpType.CarNitro,0.5f}
        };
    }

    public override GameObject GeneratePowerup(PowerUpType powerUpType)
    {
        GameObject prefab;
        switch (powerUpType)
        {
            case PowerUpType.CarSpeeder:
                prefab = SpeederPrefab;
                break;

            case PowerUpType.CarFreeze:
                prefab = FreezePrefab;
                break;

            case PowerUpType.CarMine:
                prefab = MinePrefab;
                break;

            case PowerUpType.CarShield:
                prefab = ShieldPrefab;
                break;

            case PowerUpType.CarTeleport:
                prefab = TeleportPrefab;
                break;

            case PowerUpType.CarMissile:
                prefab = MissilePrefab;
                break;
            case PowerUpType.CarUnbalancer:
                prefab = UnBalancerPrefab;
                break;
            case PowerUpType.CarMinimalisation:
                prefab = MinimilisationPrefab;
                break;
            case PowerUpType.CarNitro:
                prefab = NitroPowerUpPrefab;
                break;
            // An unlisted type falls back to the speeder prefab.
            default:
                prefab = SpeederPrefab;
                break;
        }

        // Init runs right after instantiation, so pooled power-ups such as the missile can build
        // their own pools.
        GameObject powerup = Instantiate(prefab);
        powerup.GetComponent<PowerUp>().Init();
        return powerup;
    }

    /// <summary>
    /// The local player's own use and another player's use share the execution step. Only the local
    /// path starts the cooldown and reports the use as non-AI.
    /// </summary>
    public override void UsePowerUp(PowerUpType powerupEnum, int playerId, int powerupID = 0)
    {
        int controllingPlayerId = FunRaceGameController.Instance.ControllingPlayerId;

        if (controllingPlayerId == playerId)
        {
            // Player used powerup
            if (_powerupPool != null && _powerupPool[powerupEnum] != null)
            {
                GameObject powerupGO = _powerupPool[powerupEnum];
                powerupGO.SetActive(true);

                // A mine executes here only in bot games. For any other type the condition reduces
                // to "not a mine", so it always executes.
                if (powerupEnum != PowerUpType.CarMine || powerupEnum == PowerUpType.CarMine && SocketTCP.Instance.IsBotGame())
                {
                    powerupGO.GetComponent<PowerUp>().Execute(playerId, powerupID, GetReactionThreshold(powerupEnum));
                }

                // The button refills over the inherited _randomPowerUpCooldownTime.
                PowerupUIController.Instance.StartCooldown(_randomPowerUpCooldownTime);

                VehiclePlayer player = FunRaceGameController.Instance.GetPlayerWithID(playerId) as VehiclePlayer;
                // Reports the use to the server as a CONTROL_BUTTON1_UP event carrying the
                // power-up type as a byte, but only when the player is allowed to send data.
                if (player.CanSendDataToServer())
                    FunRaceServerEventManager.Instance.AddGameMessageEvent(new FR_GameMessageEvent(FR_GameMessageEvent.FR_GAME_MESSAGE_EVENT.CONTROL_BUTTON1_UP, player.playerID, (byte)powerupEnum));
                // Passes false to PowerupUsed, the local-player flag. The AI branch below passes
                // true.
                FunRaceGameController.Instance.GetPlayerWithID(playerId).PowerupUsed(false);
            }
        }

        else
        {
            // Other player used powerup
            if (_powerupPool != null && _powerupPool[powerupEnum] != null)
            {
                GameObject powerupGO = _powerupPool[powerupEnum];
                powerupGO.SetActive(true);

                if (powerupEnum != PowerUpType.CarMine || powerupEnum == PowerUpType.CarMine && SocketTCP.Instance.IsBotGame())
                {
                    powerupGO.GetComponent<PowerUp>().Execute(playerId, powerupID, GetReactionThreshold(powerupEnum));
                }

                BasePlayer usedPlayer = FunRaceGameController.Instance.GetPlayerWithID(playerId);

                // Only AI players get PowerupUsed and, outside bot games, have their use sent to
                // the server from this client. Remote human uses are only executed.
                if (usedPlayer.isAIPlayer)
                {
                    usedPlayer.PowerupUsed(true);

                    if (!SocketTCP.Instance.IsBotGame())
                    {
                        VehiclePlayer player = FunRaceGameController.Instance.GetPlayerWithID(playerId) as VehiclePlayer;
                        if(player.CanSendDataToServer())
                            FunRaceServerEventManager.Instance.AddGameMessageEvent(new FR_GameMessageEvent(FR_GameMessageEvent.FR_GAME_MESSAGE_EVENT.CONTROL_BUTTON1_UP, player.playerID, (byte)powerupEnum));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each powerupID runs at most once. Repeated calls with an ID already in
    /// _currentUsedByAIPowerupIdList are ignored, and the ID stays in the list after use.
    /// </summary>
    public override void UsePowerUp(PowerUpType powerupEnum, int playerId, int powerupID, Vector3 position)
    {
        int controllingPlayerId = FunRaceGameController.Instance.ControllingPlayerId;

        if (_powerupPool != null && _powerupPool[powerupEnum] != null && !_currentUsedByAIPowerupIdList.Contains(powerupID))
        {
            _currentUsedByAIPowerupIdList.Add(powerupID);

            GameObject powerupGO = _powerupPool[powerupEnum];
            powerupGO.SetActive(true);
            // Uses the positional Execute overload so the effect happens at the given point.
            powerupGO.GetComponent<PowerUp>().Execute(playerId, powerupID, GetReactionThreshold(powerupEnum), position);

            BasePlayer usedPlayer = FunRaceGameController.Instance.GetPlayerWithID(playerId);

            if (usedPlayer.isAIPlayer)
            {
                usedPlayer.PowerupUsed(true);

                if (!SocketTCP.Instance.IsBotGame())
                {
                    VehiclePlayer player = FunRaceGameController.Instance.GetPlayerWithID(playerId) as VehiclePlayer;
                    if(player.CanSendDataToServer())
                        FunRaceServerEventManager.Instance.AddGameMessageEvent(new FR_GameMessageEvent(FR_GameMessageEvent.FR_GAME_MESSAGE_EVENT.CONTROL_BUTTON1_UP, player.playerID, (byte)powerupEnum));
                }
            }
        }
    }

    /// <summary>
    /// Picks a random power-up for a player, weighted by rank and by which half of the track the
    /// player is in.
    /// </summary>
    public override PowerUpType GetRandomPowerup(bool isBot, int playerID, bool ignoreNewPowerup = false)
    {
        BasePlayer player = FunRaceGameController.Instance.GetPlayerWithID(playerID);

        int allowedAICount = 4;
        float racingPlayerCount = Map.Instance.GetPlayerDataResolver().GetRacingPlayersCount();
        float playerRank = Map.Instance.GetPlayerDataResolver().GetRankingResolver().GetRacingPlayerRanking(playerID);
        // Scales rank into a 0 to 4 range. Mathf.Round sends .5 to the even neighbour. Example:
        // with 8 racers, rank 3 gives 1.5, which rounds to 2, and rank 5 gives 2.5, which also
        // rounds to 2. The cap below catches a rank above the racer count.
        allowedAICount = (int)Mathf.Round((4 / racingPlayerCount) * playerRank);

        if (allowedAICount > 4)
            allowedAICount = 4;

        float midPointOfTrack = Map.Instance.GetMidPointOfX();
        // The final flag is true when the car is left of the track's x midpoint.
        PowerUpType powerUp = randomPowerUpLogic.GetRandomPowerupForGeneral(playerID, allowedAICount, (player.objectTransform.position.x < midPointOfTrack));

        bool isNewPowerup = false;

        // Only humans, and only when the caller does not ask to ignore it, can get the "new
        // power-up" highlight.
        if (!isBot && !ignoreNewPowerup)
        {
            CharacterInfo info = FunRaceGameController.Instance.GetPlayerWithID(playerID).GetCurrentCharacterInfo();
            int level = info.currentLevel;

             // Level 1 characters never get the highlight.
             if (level >1)
            {
                // The power-up names unlocked at the character's current level, for the current
                // game type.
                List<string> powerups = info.GetCharacterLevelInfo(level).gameType[(int)SocketTCP.Instance.gameType].power;

                // The highlight appears once per character and power-up. Recording the use here
                // makes the next check fail.
                if (MatchPowerupIds(powerUp, powerups) && !UserDataManager.Instance.userData.GetPowerupUsed(info.id,(int) powerUp))
                {
                    isNewPowerup = true;
                    UserDataManager.Instance.userData.AddNewPowerupUsed(info.id, (int)powerUp);
                }
            }

        }
        PowerupUIController.Instance.SetPowerupSprite(powerUp, isBot, isNewPowerup, ignoreNewPowerup);

        return powerUp;
    }

    /// <summary>
    /// Same flow as the random overload, but the type is taken directly from powerupID and the rank
    /// weighting is skipped.
    /// </summary>
    public override PowerUpType GetRandomPowerup(bool isBot, int playerID, int powerupID)
    {
        BasePlayer player = FunRaceGameController.Instance.GetPlayerWithID(playerID);
        float midPointOfTrack = Map.Instance.GetMidPointOfX();

        // Assumes powerupID holds a PowerUpType value.
        PowerUpType powerUp = (PowerUpType)powerupID;
        bool isNewPowerup = false;

        if (!isBot)
        {
            CharacterInfo info = FunRaceGameController.Instance.GetPlayerWithID(playerID).GetCurrentCharacterInfo();
            int level = info.currentLevel;

            if (level >1)
            {
                List<string> powerups = info.GetCharacterLevelInfo(level).gameType[(int)SocketTCP.Instance.gameType].power;

                if (MatchPowerupIds(powerUp, powerups) && !UserDataManager.Instance.userData.GetPowerupUsed(info.id, (int)powerUp))
                {
                    isNewPowerup = true;
                    UserDataManager.Instance.userData.AddNewPowerupUsed(info.id, (int)powerUp);
                }
            }

        }
        PowerupUIController.Instance.SetPowerupSprite(powerUp, isBot, isNewPowerup, false);

        return powerUp;
    }

    public override void InitRandomPowerupLogic()
    {
        // The logic is set up for the player count at the time of the call, so players must
        // already be registered.
        randomPowerUpLogic = new CarRandomPowerUpLogic();
        randomPowerUpLogic.SetupLogic(FunRaceGameController.Instance.players.Count);
    }
}
