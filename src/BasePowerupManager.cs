/*
 * Holds the shared powerup setup for a scene. It is a singleton that is found lazily and, on first
 * access, runs a fixed chain of initialisation hooks: effect times, reaction thresholds, object
 * pool, physics materials and random-choice logic. Subclasses override these hooks to fill their
 * lookup tables. Other powerup scripts read effect durations, reaction delays and physics
 * materials from it, and dropped items are registered by ID in PowerupItemsOnSceneDictionary so
 * they can later be deactivated by ID. The base versions of the spawn, use and random-pick methods
 * do nothing or return empty defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FunRaceSounds;
using Assets.BG_Library.BG.PUP.Scripts;
using Assets.BG_Library.BG.PUP.Scripts.EnvEffect;
using Assets.BG_Library.BG.PUP.Scripts.Persistence;
public class BasePowerupManager : MonoBehaviour {
    public static BasePowerupManager instance;
    public List<PowerUpItem> activePowerups;
    /// <summary>
    /// Maps a powerup ID to the live item. VehicleMinePowerUp adds mines here when it drops them,
    /// VehicleMine removes its own entry on Deactivate, and DeactivatePowerupItem looks items up
    /// here.
    /// </summary>
    public Dictionary<int, PowerUpItem> PowerupItemsOnSceneDictionary;

    [SerializeField]
    protected bool CanPowerupUse = false;
    protected List<int> _currentUsedByPlayerPowerupIdList = new List<int>();
    protected List<int> _currentUsedByAIPowerupIdList = new List<int>();
    protected Dictionary<EPhysicsMaterial, PhysicsMaterial2D> _physicsMaterials;
    protected Dictionary<PowerUpType, GameObject> _powerupPool;
    /// <summary>
    /// Stays null in this class. A subclass must create it in InitPowerupEffectTimes before
    /// GetPowerUpEffectTime is called, because that method calls ContainsKey on it.
    /// </summary>
    protected Dictionary<PowerUpType, float> _powerUpEffectTime;
    protected Dictionary<PowerUpType, float> _powerupReactionThreshold;
    protected RandomPowerUpLogic randomPowerUpLogic;
    protected float _randomPowerUpCooldownTime = 12f;



	[Header("Common Powerups")]
	public GameObject SpeederPrefab;
	public GameObject MinePrefab;
	public GameObject FreezePrefab;
	public GameObject ShieldPrefab;
    public GameObject TeleportPrefab;
	public GameObject MissilePrefab;

    public static BasePowerupManager Instance
    {
        get
        {
            // Initialisation runs only the first time the property is read while the static field
            // is null. Code that assigns the field directly skips PowerupManagerStart.
            if (instance == null)
            {
                instance = (BasePowerupManager)FindObjectOfType(typeof(BasePowerupManager));
                instance.PowerupManagerStart();
            }
            return instance;
        }
    }

    /// <summary>
    /// The collections are created before the hooks run, so overrides can already use them. Effect
    /// times and thresholds are filled before the pool and the random logic are built.
    /// </summary>
    public virtual void PowerupManagerStart()
    {
        PowerupItemsOnSceneDictionary = new Dictionary<int, PowerUpItem>();
        activePowerups = new List<PowerUpItem>();
        CanPowerupUse = true;
        InitPowerupEffectTimes();
        InitPowerupReactionThresholds();
        InitPowerupPool();
        InitPhysicsMaterialValues();
        InitRandomPowerupLogic();
    }

    public virtual void InitPowerupEffectTimes()
    {
    }
    public virtual void InitPowerupReactionThresholds()
    {
    }

    public virtual void InitPowerupPool()
    {

    }

    /// <summary>
    /// The base value 0 means no delay between warning and hit. The freeze powerup waits this long
    /// before applying its effect.
    /// </summary>
    public virtual float GetReactionThreshold(PowerUpType powerUpEnum)
    {
        return 0f;
    }

    public virtual void DeactivatePowerUpObject(PowerUpType powerUpEnum, GameObject go)
    {
        
    }

    public virtual GameObject GeneratePowerup(PowerUpType powerUpType)
    {
        return null;
    }

    public virtual void UsePowerUp(PowerUpType powerupEnum, int playerId, int powerupID = 0)
    {
        return;
    }

    public virtual void UsePowerUp(PowerUpType powerupEnum, int playerId, int powerupID, Vector3 position)
    {
        return;
    }


    #region Physics Material

    /// <summary>
    /// The idle entry is read first as the fallback, so InitPhysicsMaterialValues must have run. A
    /// material with no entry yields the idle material (friction 1, no bounce).
    /// </summary>
    public PhysicsMaterial2D GetPhysicsMaterial(EPhysicsMaterial material)
    {
        PhysicsMaterial2D physicsMaterial = _physicsMaterials[EPhysicsMaterial.idle];
        if (_physicsMaterials.ContainsKey(material))
            physicsMaterial = _physicsMaterials[material];
        return physicsMaterial;
    }

    public virtual void InitPhysicsMaterialValues()
    {
        // The dictionary is recreated first, so a second call replaces the table instead of
        // failing on duplicate keys in Add.
        _physicsMaterials = new Dictionary<EPhysicsMaterial, PhysicsMaterial2D>();
        // Arguments are friction then bounciness: freeze gets friction 0.5 with a slight bounce of
        // 0.1, while run below gets no friction and no bounce.
        _physicsMaterials.Add(EPhysicsMaterial.freeze, CreatePhysicsMaterial(0.5f, 0.1f));
        _physicsMaterials.Add(EPhysicsMaterial.idle, CreatePhysicsMaterial(1f, 0f));
        _physicsMaterials.Add(EPhysicsMaterial.magnet, CreatePhysicsMaterial(0.7f, 0.1f));
        _physicsMaterials.Add(EPhysicsMaterial.run, CreatePhysicsMaterial(0f, 0f));
        _physicsMaterials.Add(EPhysicsMaterial.dead, CreatePhysicsMaterial(1f, 0f));
    }

    public PhysicsMaterialValueContainer CreatePhysicsMaterialValue(float friction, float bounciness)
    {
        return new PhysicsMaterialValueContainer
        {
            bounciness = bounciness,
            friction = friction
        };
    }

    public PhysicsMaterial2D CreatePhysicsMaterial(float friction = 0, float bounciness = 0)
    {
        return new PhysicsMaterial2D()
        {
            friction = friction,
            bounciness = bounciness
        };
    }

    #endregion

    #region helpers

    /// <summary>
    /// Returns 0 for a type with no configured duration.
    /// </summary>
    public float GetPowerUpEffectTime(PowerUpType powerupEnum)
    {
        float effectTime = 0f;
        if (_powerUpEffectTime.ContainsKey(powerupEnum))
            effectTime = _powerUpEffectTime[powerupEnum];
        return effectTime;
    }

    public virtual void InitRandomPowerupLogic()
    {
        
    }

    public void DeactivatePowerupItem(int powerupID)
    {
        // Unknown IDs are ignored. Removing the dictionary entry is left to the item's own
        // Deactivate, as VehicleMine does.
        if (PowerupItemsOnSceneDictionary.ContainsKey(powerupID))
        {
            PowerupItemsOnSceneDictionary[powerupID].Deactivate();
        }
    }

    public void AddPowerup(PowerUpItem pu)
    {
        // Duplicates are allowed, and RemovePowerup removes only the first matching entry.
        activePowerups.Add(pu);
    }

    public void RemovePowerup(PowerUpItem pu)
    {
        if (activePowerups.Remove(pu))
        {
            return;
        }
    }

    //overridden from children
    public virtual PowerUpType GetRandomPowerup(bool isBot, int playerID, bool ignoreNewPowerup = false)
    {
        return PowerUpType.none;
    }

    public virtual PowerUpType GetRandomPowerup(bool isBot, int playerID, int powerupID)
    {
        return PowerUpType.none;
    }
    #endregion
    

    void Start ()
    {
        // Starts the scene with the neutral environment effect (PowerUpType.none) for a duration
        // of 1.
        EnvironmentEffectManager.Instance.PlayEffect(PowerUpType.none, 1f);
    }

    public virtual bool MatchPowerupIds( PowerUpType powerUp, List<string> powerupArray)
    {

        bool matched = false;
        // Stays -1 for any type without a code, so such a type matches only a list that holds the
        // string "-1".
        int adjustedCode = -1;
        switch (powerUp)
        {
            case PowerUpType.RunFreeze:
                adjustedCode = 1;
                break;
            case PowerUpType.RunMine:
                adjustedCode = 2;
                break;
            case PowerUpType.RunShield:
                adjustedCode = 3;
                break;
            case PowerUpType.RunSpeeder:
                adjustedCode = 4;
                break;
            case PowerUpType.RunTeleport:
                adjustedCode = 5;
                break;
            case PowerUpType.RunLightning:
                adjustedCode = 6;
                break;
            case PowerUpType.RunMagnet:
                adjustedCode = 7;
                break;
            case PowerUpType.RunRocket:
                adjustedCode = 8;
                break;
            case PowerUpType.RunSaw:
                adjustedCode = 9;
                break;
            case PowerUpType.RopeFreeze:
                adjustedCode = 10;
                break;
            case PowerUpType.RopeMine:
                adjustedCode = 11;
                break;
            case PowerUpType.RopeShield:
                adjustedCode = 12;
                break;
            case PowerUpType.RopeSpeeder:
                adjustedCode = 13;
                break;
            case PowerUpType.RopeTeleport:
                adjustedCode = 14;
                break;
            case PowerUpType.RopeFog:
                adjustedCode = 15;
                break;
            case PowerUpType.RopeIncreaseSize:
                adjustedCode = 16;
                break;
            case PowerUpType.RopePropeller:
                adjustedCode = 17;
                break;
            case PowerUpType.RopeRocket:
                adjustedCode = 18;
                break;
            case PowerUpType.CarFreeze:
                adjustedCode = 19;
                break;
            case PowerUpType.CarMine:
                adjustedCode = 20;
                break;
            case PowerUpType.CarShield:
                adjustedCode = 21;
                break;
            case PowerUpType.CarSpeeder:
                adjustedCode = 22;
                break;
            case PowerUpType.CarTeleport:
                adjustedCode = 23;
                break;
            case PowerUpType.CarMinimalisation:
                adjustedCode = 24;
                break;
            case PowerUpType.CarMissile:
                adjustedCode = 25;
                break;
            case PowerUpType.CarUnbalancer:
                adjustedCode = 26;
                break;
            case PowerUpType.RunMissile:
                adjustedCode = 27;
                break;
            case PowerUpType.RopeMissile:
                adjustedCode = 28;
                break;
            case PowerUpType.CarNitro:
                adjustedCode = 29;
                break;
            default:
                adjustedCode = -1;
                break;
        }
        // The comparison is by string, so the list must hold plain decimal codes. For example,
        // RopeFreeze maps to 10, becomes "10", and matches a list such as ["3", "10"], but would
        // not match "010".
        if (powerupArray.Contains(adjustedCode.ToString()))
        {
            matched = true;
        }

        return matched;
    }
}
