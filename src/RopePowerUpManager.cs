/*
 * Sets up and dispatches the rope game's power-ups. The Init methods fill three tables keyed by
 * PowerUpType: one pooled instance per type built by GeneratePowerup, a reaction threshold and an
 * effect time. UsePowerUp activates the pooled instance, runs its Execute with the type's
 * threshold and reports the use to the player objects, with the locally controlled player handled
 * apart from the others. GetRandomPowerup takes a type, either drawn by the random logic with a
 * range based on the player's rank or read from an ID. It flags the type as new the first time the
 * character sees it and updates the button sprite.
 */
using System.Collections.Generic;
using UnityEngine;

public class RopePowerUpManager : BasePowerupManager
{

    /// <summary>
    /// Extra prefabs for the size, propeller, rocket and fog types, read by GeneratePowerup.
    /// </summary>
    [Space(5)]
    [Header ("Rope PowerUp Prefabs")]
    public GameObject IncreaseSizePrefab;
    public GameObject PropellerPrefab;
    public GameObject RocketPrefab;
    public GameObject FogPrefab;

    /// <summary>
    /// Returns the table value, or 0 for a type not in the table; for example RopeTeleport gives 2
    /// and RopeSpeeder gives 0.
    /// </summary>
    public override float GetReactionThreshold(PowerUpType powerUpEnum)
    {

        float threshHold = 0;
        if (_powerupReactionThreshold.ContainsKey(powerUpEnum))
            threshHold = _powerupReactionThreshold[powerUpEnum];

        return threshHold;
    }

    /// <summary>
    /// Only RopeMine is handled: its pooled PowerUp is given the scene object go to deactivate. Any
    /// other type is ignored.
    /// </summary>
    public override void DeactivatePowerUpObject(PowerUpType powerUpEnum, GameObject go) {
        switch (powerUpEnum) {           
            case PowerUpType.RopeMine:
                GameObject powerup = _powerupPool[powerUpEnum];
                powerup.GetComponent<PowerUp>().Deactivate(go);
                break;
        }
    }

    /// <summary>
    /// Builds a single instance per rope type; UsePowerUp reuses that one instance for every use of
    /// the type by any player.
    /// </summary>
    public override void InitPowerupPool()
    {

        Dictionary<PowerUpType, GameObject> powerupPool = new Dictionary<PowerUpType, GameObject>
        {
            {PowerUpType.RopeSpeeder, GeneratePowerup(PowerUpType.RopeSpeeder)},
            {PowerUpType.RopeMine, GeneratePowerup(PowerUpType.RopeMine)},
            {PowerUpType.RopeFreeze, GeneratePowerup(PowerUpType.RopeFreeze)},
            {PowerUpType.RopeShield, GeneratePowerup(PowerUpType.RopeShield)},
            {PowerUpType.RopeTeleport, GeneratePowerup(PowerUpType.RopeTeleport)},
            {PowerUpType.RopeIncreaseSize, GeneratePowerup(PowerUpType.RopeIncreaseSize)},
            {PowerUpType.RopePropeller, GeneratePowerup(PowerUpType.RopePropeller)},
            {PowerUpType.RopeRocket, GeneratePowerup(PowerUpType.RopeRocket)},
            {PowerUpType.RopeFog, GeneratePowerup(PowerUpType.RopeFog)},
            {PowerUpType.RopeMissile, GeneratePowerup(PowerUpType.RopeMissile)}
        };
        _powerupPool = powerupPool;

    }

    /// <summary>
    /// Per-type value that UsePowerUp passes to Execute through GetReactionThreshold; for example
    /// RopeFreeze passes 1.5 and RopeMissile 2.
    /// </summary>
    public override void InitPowerupReactionThresholds()
    {
     
        Dictionary<PowerUpType, float> powerUpReactionThreshold = new Dictionary<PowerUpType, float>
        {
            {PowerUpType.RopeSpeeder, 0f},
            {PowerUpType.RopeMine, 0f},
            {PowerUpType.RopeFreeze, 1.5f},
            {PowerUpType.RopeShield, 0f},
            {PowerUpType.RopeTeleport, 2f},
            {PowerUpType.RopeIncreaseSize, 0f},
            {PowerUpType.RopePropeller, 1f},
            {PowerUpType.RopeRocket, 0f},
            {PowerUpType.RopeFog, 0f},
            {PowerUpType.RopeMissile, 2f},
        };

        _powerupReactionThreshold = powerUpReactionThreshold;
    }

    /// <summary>
    /// Per-type effect times stored in _powerUpEffectTime, for example 5 for RopeShield and 3 for
    /// RopeIncreaseSize.
    /// </summary>
    public override void InitPowerupEffectTimes()
    {
        Dictionary<PowerUpType, float> powerUpEffectTime = new Dictionary<PowerUpType, float>
        {
            {PowerUpType.RopeSpeeder, 0f},
            {PowerUpType.RopeMine, 0.7f},
            {PowerUpType.RopeFreeze, 0.7f},
            {PowerUpType.RopeShield, 5f}, 
            {PowerUpType.RopeTeleport, 0f},
            {PowerUpType.RopeIncreaseSize, 3f},
            {PowerUpType.RopePropeller, 0.7f},
            {PowerUpType.RopeRocket, 0f},
            {PowerUpType.RopeFog, 2.5f},
            {PowerUpType.RopeMissile, 0.7f},
        };

        _powerUpEffectTime = powerUpEffectTime;
    }

    /// <summary>
    /// Maps each rope type to its prefab, and any other type falls back to RocketPrefab. The clone
    /// is initialised through its PowerUp component before it is returned, so every prefab needs
    /// that component.
    /// </summary>
    public override GameObject GeneratePowerup(PowerUpType powerUpType)
    {
        GameObject currentPrefab;
        switch (powerUpType) {
            case PowerUpType.RopeSpeeder:
                currentPrefab = SpeederPrefab;
                break;
            case PowerUpType.RopeMine:
                currentPrefab = MinePrefab;
                break;
            case PowerUpType.RopeFreeze:
                currentPrefab = FreezePrefab;
                break;
            case PowerUpType.RopeShield:
                currentPrefab = ShieldPrefab;
                break;
            case PowerUpType.RopeTeleport:
                currentPrefab = TeleportPrefab;
                break;
            case PowerUpType.RopeIncreaseSize:
                currentPrefab = IncreaseSizePrefab;
                break;
            case PowerUpType.RopePropeller:
                currentPrefab = PropellerPrefab;
                break;
            case PowerUpType.RopeRocket:
                currentPrefab = RocketPrefab;
                break;
            case PowerUpType.RopeFog:
                currentPrefab = FogPrefab;
                break;
            case PowerUpType.RopeMissile:
                currentPrefab = MissilePrefab;
                break;
            default:
                currentPrefab = RocketPrefab;
                break;
        }

        GameObject powerup = Instantiate(currentPrefab);
        powerup.GetComponent<PowerUp>().Init();
        return powerup;
    }

    /// <summary>
    /// The owner decides the path. For the locally controlled player it activates and executes the
    /// power-up, starts the button cooldown, sends the use and marks it used with false. For any
    /// other player it also activates and executes, but only an AI owner is marked used with true,
    /// and its use is sent only outside bot games.
    /// </summary>
    public override void UsePowerUp(PowerUpType powerupEnum, int playerId, int powerupID = 0)
    {
        int controlledPlayerID = FunRaceGameController.Instance.ControllingPlayerId;
        if (controlledPlayerID == playerId) {
            // Does nothing before InitPowerupPool has run or when the pooled entry is null.
            if (_powerupPool != null && _powerupPool[powerupEnum] != null) {
                GameObject powerupGO = _powerupPool[powerupEnum];
                powerupGO.SetActive (true);

                // RopeMine is executed only in bot games; otherwise the mine object is activated
                // but Execute is skipped. Every other type always executes.
                if (powerupEnum != PowerUpType.RopeMine || (powerupEnum == PowerUpType.RopeMine && SocketTCP.Instance.IsBotGame ()))
                    powerupGO.GetComponent<PowerUp> ().Execute (playerId, powerupID, GetReactionThreshold (powerupEnum));
                
                PowerupUIController.Instance.StartCooldown(_randomPowerUpCooldownTime);
                FunRaceGameController.Instance.GetPlayerWithID(playerId).SendPowerupUse(powerupEnum, powerupID);
                FunRaceGameController.Instance.GetPlayerWithID(playerId).PowerupUsed(false);
            }
        }else {
            if (_powerupPool != null && _powerupPool[powerupEnum] != null) {
                GameObject powerupGO = _powerupPool[powerupEnum];
                powerupGO.SetActive (true);

                if (powerupEnum != PowerUpType.RopeMine || (powerupEnum == PowerUpType.RopeMine && SocketTCP.Instance.IsBotGame ()))
                    powerupGO.GetComponent<PowerUp> ().Execute (playerId, powerupID, GetReactionThreshold (powerupEnum));
                BasePlayer player = FunRaceGameController.Instance.GetPlayerWithID(playerId);
                if (player.isAIPlayer)
                {
                    player.PowerupUsed(true);
                    if(!SocketTCP.Instance.IsBotGame()) player.SendPowerupUse(powerupEnum, powerupID);
                }
               
            }
        }
    }

    /// <summary>
    /// Positioned variant in which each powerupID runs once. The ID is recorded in
    /// _currentUsedByAIPowerupIdList, and a later call with the same ID does nothing. It makes no
    /// mine exception and treats local and remote owners alike, differing only for AI owners.
    /// </summary>
    public override void UsePowerUp(PowerUpType powerupEnum, int playerId, int powerupID, Vector3 position)
    {
        int controlledPlayerID = FunRaceGameController.Instance.ControllingPlayerId;
        
        if (_powerupPool != null && _powerupPool[powerupEnum] != null && !_currentUsedByAIPowerupIdList.Contains(powerupID)) {
            _currentUsedByAIPowerupIdList.Add(powerupID);
            GameObject powerupGO = _powerupPool[powerupEnum];
            powerupGO.SetActive(true);

            powerupGO.GetComponent<PowerUp> ().Execute (playerId, powerupID, GetReactionThreshold (powerupEnum), position);
            BasePlayer player = FunRaceGameController.Instance.GetPlayerWithID(playerId);
            if (player.isAIPlayer)
            {
                player.PowerupUsed(true);
                if(!SocketTCP.Instance.IsBotGame()) player.SendPowerupUse(powerupEnum, powerupID);
            }
        }
    }

    public override PowerUpType GetRandomPowerup(bool isBot, int playerID, bool ignoreNewPowerup = false)
    {

        BasePlayer player = FunRaceGameController.Instance.GetPlayerWithID(playerID);
        int powerRange = 4;
        float playersCount = Map.Instance.GetPlayerDataResolver().GetRacingPlayersCount();
        float currentRanking = Map.Instance.GetPlayerDataResolver().GetRankingResolver().GetRacingPlayerRanking(playerID);
       
        
        // The range grows with the player's rank relative to the field size and is capped at 4.
        // For example 4 racers at rank 3 give round(1 × 3) = 3, 3 racers at rank 2 give
        // round(2.67) = 3, and rank 5 of 5 gives 4.
        powerRange = (int)Mathf.Round((4 / playersCount) * currentRanking);

        if(powerRange>4)
            powerRange = 4;
        
        float mapMidPoint = Map.Instance.GetMidPointOfX();
        // The last argument is true when the player is left of the map's horizontal midpoint.
        PowerUpType generalRandom = randomPowerUpLogic.GetRandomPowerupForGeneral(playerID,powerRange,player.objectTransform.position.x<mapMidPoint);
       
        bool isNewPowerup  = false;

        // A type counts as new only for a human, non-ignored request, and only when the character
        // is above level 1, the type is listed for that level and the current game type, and user
        // data has no record of it. The record is then written, so each type is new at most once
        // per character.
        if(!isBot && !ignoreNewPowerup)
        {
            CharacterInfo info = FunRaceGameController.Instance.GetPlayerWithID(playerID).GetCurrentCharacterInfo();
            int level = info.currentLevel;
            if(level>1)
            {
                List<string> powerups = info.GetCharacterLevelInfo(level).gameType[(int)
                SocketTCP.Instance.gameType].power;
                
                if(MatchPowerupIds(generalRandom,powerups))
                {
                    if(!UserDataManager.Instance.userData.GetPowerupUsed(info.id,(int)generalRandom))
                    {
                        isNewPowerup = true;
                        UserDataManager.Instance.userData.AddNewPowerupUsed(info.id,(int)generalRandom);
                    }
                }
            }
        }

        PowerupUIController.Instance.SetPowerupSprite(generalRandom, isBot, isNewPowerup,ignoreNewPowerup);
        return generalRandom;
    }

    /// <summary>
    /// Takes the type directly from powerupID instead of drawing one, and runs the same new-type
    /// check without an ignore flag.
    /// </summary>
    public override PowerUpType GetRandomPowerup(bool isBot, int playerID, int powerupID) {

        BasePlayer player = FunRaceGameController.Instance.GetPlayerWithID(playerID);
        float mapMidPoint = Map.Instance.GetMidPointOfX();
        PowerUpType localPowerup = (PowerUpType)powerupID;
        bool isNewPowerup  = false;

        if(!isBot)
        {
            CharacterInfo info = FunRaceGameController.Instance.GetPlayerWithID(playerID).GetCurrentCharacterInfo();
            int level = info.currentLevel;
            if(level>1)
            {
                List<string> powerups = info.GetCharacterLevelInfo(level).gameType[(int)
                SocketTCP.Instance.gameType].power;

                if(MatchPowerupIds(localPowerup,powerups))
                {
                    if(!UserDataManager.Instance.userData.GetPowerupUsed(info.id,(int)localPowerup))
                    {
                        isNewPowerup = true;
                        UserDataManager.Instance.userData.AddNewPowerupUsed(info.id,(int)localPowerup);
                    }
                }
            }
        }

        PowerupUIController.Instance.SetPowerupSprite(localPowerup, isBot, isNewPowerup, false);
        return localPowerup;
    }

    /// <summary>
    /// Must run before GetRandomPowerup, which reads randomPowerUpLogic; the logic is sized by the
    /// current player count.
    /// </summary>
    public override void InitRandomPowerupLogic()
    {
        randomPowerUpLogic = new RopeRandomPowerUpLogic(); 
        randomPowerUpLogic.SetupLogic(FunRaceGameController.Instance.players.Count);
    }
    
}
