/*
 * Run-mode power-up manager. It keeps one instantiated object per run power-up type in a pool,
 * plus tables of reaction thresholds and effect times, and every use reactivates and executes the
 * pooled object for that type. UsePowerUp separates the local player's own uses, which start the
 * UI cooldown and are sent to others, from other players' uses, which are sent on only for AI
 * players outside bot games. GetRandomPowerup rolls a type limited by the racer's rank and map
 * half, then flags it as new the first time a human player's character gets an unlocked power-up.
 */
using DG.Tweening;
using FunRaceSounds;
using Models;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PowerUpManager : BasePowerupManager
{
    [Header("Run PowerUp Prefabs")]
	public GameObject LightningPrefab;
	public GameObject MagnetPrefab;
	public GameObject RocketPrefab;
	public GameObject SawPrefab;

	#region Powerup Battle

	/// <summary>
	/// Returns the table value for the type, or 0 when the type has no entry.
	/// </summary>
	public override float GetReactionThreshold(PowerUpType powerUpEnum)
	{
		float time = 0;

		if (_powerupReactionThreshold.ContainsKey(powerUpEnum))
		{
			time = _powerupReactionThreshold[powerUpEnum];
		}

		return time;
	}

	public override void DeactivatePowerUpObject (PowerUpType powerUpEnum, GameObject go)
	{
		// Only mines are handed back to their pooled PowerUp for deactivation; other types are
		// left as they are.
		if (powerUpEnum == PowerUpType.RunMine) 
		{
			GameObject powerUpObject = _powerupPool [powerUpEnum];

			powerUpObject.GetComponent<PowerUp> ().Deactivate (go);
		}
	}

	/// <summary>
	/// One instance per run type, created and initialized once; every later use reuses that same
	/// instance.
	/// </summary>
	public override void InitPowerupPool()
	{
		_powerupPool = new Dictionary<PowerUpType, GameObject>()
		{
			{PowerUpType.RunSpeeder, GeneratePowerup(PowerUpType.RunSpeeder)},
			{PowerUpType.RunMine, GeneratePowerup(PowerUpType.RunMine)},
			{PowerUpType.RunFreeze, GeneratePowerup(PowerUpType.RunFreeze)},
			{PowerUpType.RunShield, GeneratePowerup(PowerUpType.RunShield)},
			{PowerUpType.RunTeleport, GeneratePowerup(PowerUpType.RunTeleport)},
			{PowerUpType.RunLightning, GeneratePowerup(PowerUpType.RunLightning)},
			{PowerUpType.RunMagnet, GeneratePowerup(PowerUpType.RunMagnet)},
			{PowerUpType.RunRocket, GeneratePowerup(PowerUpType.RunRocket)},
			{PowerUpType.RunSaw, GeneratePowerup(PowerUpType.RunSaw)},
			{PowerUpType.RunMissile, GeneratePowerup(PowerUpType.RunMissile)},
		};
	}

	/// <summary>
	/// Thresholds passed to PowerUp.Execute as reactionTime: 2 for freeze, teleport, lightning,
	/// magnet and missile, 0 for the rest.
	/// </summary>
	public override void InitPowerupReactionThresholds()
	{
        _powerupReactionThreshold = new Dictionary<PowerUpType, float>()
        {
            {PowerUpType.RunSpeeder, 0},
            {PowerUpType.RunMine, 0},
            {PowerUpType.RunFreeze, 2},
            {PowerUpType.RunShield, 0},
            {PowerUpType.RunTeleport, 2},
            {PowerUpType.RunLightning, 2},
            {PowerUpType.RunMagnet, 2},
            {PowerUpType.RunRocket, 0},
            {PowerUpType.RunSaw, 0},
            {PowerUpType.RunMissile, 2},
        };
    }

	/// <summary>
	/// Durations returned by GetPowerUpEffectTime, for example the active time SawPower gives a
	/// saw: shield 5, speeder, teleport and rocket 0, the rest 0.7.
	/// </summary>
	public override void InitPowerupEffectTimes()
	{
        _powerUpEffectTime = new Dictionary<PowerUpType, float>()
        {
            {PowerUpType.RunSpeeder, 0},
            {PowerUpType.RunMine, 0.7f},
            {PowerUpType.RunFreeze, 0.7f},
            {PowerUpType.RunShield, 5},
            {PowerUpType.RunTeleport, 0},
            {PowerUpType.RunLightning, 0.7f},
            {PowerUpType.RunMagnet, 0.7f},
            {PowerUpType.RunRocket, 0f},
            {PowerUpType.RunSaw, 0.7f},
            {PowerUpType.RunMissile, 0.7f},
        };
    }

	public override GameObject GeneratePowerup(PowerUpType powerUpType)
	{
		GameObject powerUpObject;
        switch (powerUpType)
        {
            case PowerUpType.RunSpeeder:
                powerUpObject = SpeederPrefab;
                break;
            case PowerUpType.RunMine:
                powerUpObject = MinePrefab;
                break;
            case PowerUpType.RunFreeze:
                powerUpObject = FreezePrefab;
                break;
            case PowerUpType.RunShield:
                powerUpObject = ShieldPrefab;
                break;
            case PowerUpType.RunTeleport:
                powerUpObject = TeleportPrefab;
                break;
            case PowerUpType.RunLightning:
                powerUpObject = LightningPrefab;
                break;
            case PowerUpType.RunMagnet:
                powerUpObject = MagnetPrefab;
                break;
            case PowerUpType.RunRocket:
                powerUpObject = RocketPrefab;
                break;
            case PowerUpType.RunSaw:
                powerUpObject = SawPrefab;
                break;
            case PowerUpType.RunMissile:
                powerUpObject = MissilePrefab;
                break;
            // Any type not listed falls back to the saw prefab.
            default:
                powerUpObject = SawPrefab;
                break;
        }

        // Works on an instantiated copy of the prefab and runs PowerUp.Init on that copy.
        var initialPowerup = Instantiate(powerUpObject);

		initialPowerup.GetComponent<PowerUp>().Init();

		return initialPowerup;
	}

	/// <summary>
	/// Applies a use that carries no position; the powerupID is forwarded to Execute and
	/// SendPowerupUse.
	/// </summary>
	public override void UsePowerUp(PowerUpType powerupEnum, int playerId, int powerupID = 0)
    {
        int controlledPlayerID = FunRaceGameController.Instance.ControllingPlayerId;

        //sending own usages to others
        if (controlledPlayerID == playerId)
        {
            // The null checks cover a missing pool or a destroyed object; the dictionary indexer
            // throws if the type has no pool entry.
            if (_powerupPool != null && _powerupPool[powerupEnum] != null)
            {
                GameObject powerupObject = _powerupPool[powerupEnum];
                powerupObject.SetActive(true);

                // Mines execute locally only in bot games; otherwise the mine object is activated
                // but Execute is not called here.
                if ((powerupEnum != PowerUpType.RunMine) || ((powerupEnum == PowerUpType.RunMine) && SocketTCP.Instance.IsBotGame()))
                {
                    powerupObject.GetComponent<PowerUp>().Execute(playerId, powerupID, GetReactionThreshold(powerupEnum));
                }
                

                // The cooldown starts only for the locally controlled player's own use.
                PowerupUIController.Instance.StartCooldown(_randomPowerUpCooldownTime);

                FunRaceGameController.Instance.GetPlayerWithID(playerId).PowerupUsed(false);
				// The use is sent with its powerupID after the local effect has been started.
				FunRaceGameController.Instance.GetPlayerWithID(playerId).SendPowerupUse (powerupEnum , powerupID);
            }
        }
        else//using powerups from other palyers
        {
            if (_powerupPool != null && _powerupPool[powerupEnum] != null)
            {
                GameObject powerupObject = _powerupPool[powerupEnum];
                powerupObject.SetActive(true);

                if((powerupEnum != PowerUpType.RunMine)||((powerupEnum == PowerUpType.RunMine) && SocketTCP.Instance.IsBotGame()))
                {
                    powerupObject.GetComponent<PowerUp>().Execute(playerId, powerupID, GetReactionThreshold(powerupEnum));
                }

                BasePlayer player = FunRaceGameController.Instance.GetPlayerWithID(playerId);
                // Uses by other, non-AI players are executed locally but not marked or sent.
                if (player.isAIPlayer)
                {
                    player.PowerupUsed(true);

                    // In a bot game an AI use is marked on the player but not sent.
                    if (!SocketTCP.Instance.IsBotGame())
                    {
                        FunRaceGameController.Instance.GetPlayerWithID(playerId).SendPowerupUse(powerupEnum, powerupID);
                    }
                }
            }
        }
    }

	/// <summary>
	/// Positioned variant: a powerupID already in _currentUsedByAIPowerupIdList is skipped, so
	/// repeated calls for the same use execute it once. Unlike the other overload, mines are
	/// executed here in every game type and no cooldown is started.
	/// </summary>
	public override void UsePowerUp(PowerUpType powerupEnum, int playerId, int powerupID, Vector3 position)
	{
		int controlledPlayerID = FunRaceGameController.Instance.ControllingPlayerId;

		if (_powerupPool != null && _powerupPool[powerupEnum] != null && !_currentUsedByAIPowerupIdList.Contains(powerupID))
        {
			_currentUsedByAIPowerupIdList.Add(powerupID);
            GameObject powerupObject = _powerupPool[powerupEnum];
            powerupObject.SetActive(true);
            powerupObject.GetComponent<PowerUp>().Execute(playerId, powerupID, GetReactionThreshold(powerupEnum), position);

            BasePlayer player = FunRaceGameController.Instance.GetPlayerWithID(playerId);
            if (player.isAIPlayer)
            {
                player.PowerupUsed(true);

                if (!SocketTCP.Instance.IsBotGame())
                {
					FunRaceGameController.Instance.GetPlayerWithID(playerId).SendPowerupUse(powerupEnum, powerupID);
                }

			}
		}
	}

	public override PowerUpType GetRandomPowerup(bool isBot, int playerID, bool ignoreNewPowerup = false)
	{
        var racer = FunRaceGameController.Instance.GetPlayerWithID(playerID);

        int maxRank = 4;
        float playerCount = Map.Instance.GetPlayerDataResolver().GetRacingPlayersCount();
        float playerRank = Map.Instance.GetPlayerDataResolver().GetRankingResolver().GetRacingPlayerRanking(playerID);
        // Maps rank onto a 0 to 4 scale: with 6 racers, rank 3 gives round(4/6*3) = 2 and rank 6
        // gives 4; Mathf.Round rounds halves to even, so with 8 racers rank 1 gives round(0.5) =
        // 0.
        maxRank = (int)Mathf.Round((4 / playerCount) * playerRank);

        // A rank above the racer count would push the value past 4, so it is capped.
        if (maxRank > 4)
        {
            maxRank = 4;
        }

        float midPoint = Map.Instance.GetMidPointOfX();
        // The last argument tells the logic whether the racer is left of the map's horizontal
        // midpoint.
        PowerUpType powerupType = randomPowerUpLogic.GetRandomPowerupForGeneral(playerID, maxRank, racer.objectTransform.position.x < midPoint);


        var isNew = false;
        // check if powerup is new unlocked and not used before
        if ( !isBot && !ignoreNewPowerup)
        {
            var character = FunRaceGameController.Instance.GetPlayerWithID(playerID).GetCurrentCharacterInfo();
            var level = racer.PlayerLevel;
            if (level > 1) // we don't to check for new powerups when it is race level 1
            {
                // Gets the power-up IDs unlocked at this level for the current game type; a match
                // not yet recorded as used is flagged new and recorded at once, so it counts as
                // new only once per character.
                var powerupIds = character.GetCharacterLevelInfo(level).gameType[(int)SocketTCP.Instance.gameType].power;
                if (MatchPowerupIds(powerupType, powerupIds) && !UserDataManager.Instance.userData.GetPowerupUsed(character.id, (int)powerupType))
                {
                    isNew = true;
                    UserDataManager.Instance.userData.AddNewPowerupUsed (character.id, (int)powerupType);
                }
            }
        }
        // we set new powerup sprite with different color( only for player)
        PowerupUIController.Instance.SetPowerupSprite <PowerUpType>(powerupType, isBot, isNew, ignoreNewPowerup);
        return powerupType;
	}

	/// <summary>
	/// Same new-power-up check as the rolling overload, but the type comes straight from powerupID
	/// and ignoreNewPowerup is always false.
	/// </summary>
	public override PowerUpType GetRandomPowerup(bool isBot, int playerID, int powerupID)
	{
		var racer = FunRaceGameController.Instance.GetPlayerWithID(playerID);
		float midPoint = Map.Instance.GetMidPointOfX();
		// The enum cast accepts any integer, including one that names no PowerUpType member.
		PowerUpType powerupType = (PowerUpType)powerupID;

        var isNew = false;
        // check if powerup is new unlocked and not used before
        if (!isBot)
        {
            var character = FunRaceGameController.Instance.GetPlayerWithID(playerID).GetCurrentCharacterInfo();
            var level = racer.PlayerLevel;
            if (level > 1) // we don't to check for new powerups when it is race level 1
            {
                var powerupIds = character.GetCharacterLevelInfo(level).gameType[(int)SocketTCP.Instance.gameType].power;
                if (MatchPowerupIds(powerupType, powerupIds) && !UserDataManager.Instance.userData.GetPowerupUsed(character.id, (int)powerupType) )
                {
                    isNew = true;
                    UserDataManager.Instance.userData.AddNewPowerupUsed(character.id, (int)powerupType);
                }
            }
        }
		// we set new powerup sprite with different color( only for player)
		PowerupUIController.Instance.SetPowerupSprite<PowerUpType> (powerupType, isBot, isNew, false);
		return powerupType;
	}

	/// <summary>
	/// Runs PowerUp.Init again on every pooled instance; InitPowerupPool must have run first, or
	/// _powerupPool is null here.
	/// </summary>
	public void InitRunPowerUps()
	{
		// The keys are copied to a list, so the loop does not enumerate the dictionary itself.
		List<PowerUpType> keys = new List<PowerUpType>(_powerupPool.Keys);

		foreach (var key in keys)
		{
			_powerupPool[key].GetComponent<PowerUp>().Init();
		}
	}

	/// <summary>
	/// The logic is sized by the current player list, so this belongs after all racers are added.
	/// </summary>
	public override void InitRandomPowerupLogic()
	{
        randomPowerUpLogic = new RunRandomPowerUpLogic();

		randomPowerUpLogic.SetupLogic(FunRaceGameController.Instance.players.Count);
	}

	#endregion
}
