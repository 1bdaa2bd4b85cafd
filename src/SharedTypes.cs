using UnityEngine;

/// <summary>
/// As a struct this is copied on assignment, so changing a copy taken from a list or array leaves
/// the stored item unchanged.
/// </summary>
public struct ParallaxItemData
{
    public EParallaxItem Type;
    public float         StartPositionX;
    public Vector3       Scale;
    public float         Speed;
    public float         SpriteOrder;
}

/// <summary>
/// The first ten members match SpineAnimationTypes in name and order, so values 0 (idle) to 9
/// (onGround) line up in both; inserting a member before onGround in either enum breaks that match.
/// </summary>
public enum PlayerAnimationState
{
    idle,
    run,
    jump,
    slide,
    thunderDie,
    falling,
    finish,
    climbing,
    doubleJump,
    onGround
}

/// <summary>
/// Values are banded by mode (run 1–10, rope 101–110, car 201–209), so the mode can be read from
/// the range. Speeder to Teleport keep the same offset in every band, e.g. RunMine 2, RopeMine 102,
/// CarMine 202.
/// </summary>
public enum PowerUpType
{
    /// <summary>
    /// Being 0, none is also the value of any unset PowerUpType field.
    /// </summary>
    none              = 0,
    RunSpeeder        = 1,
    RunMine           = 2,
    RunFreeze         = 3,
    RunShield         = 4,
    RunTeleport       = 5,
    RunLightning          = 6,
    RunMagnet         = 7,
    RunRocket         = 8,
    RunSaw            = 9,
    RunMissile        = 10,
    RopeSpeeder       = 101,
    RopeMine          = 102,
    RopeFreeze        = 103,
    RopeShield        = 104,
    RopeTeleport      = 105,
    RopeIncreaseSize  = 106,
    RopePropeller     = 107,
    RopeRocket        = 108,
    RopeFog           = 109,
    RopeMissile       = 110,
    CarSpeeder        = 201,
    CarMine           = 202,
    CarFreeze         = 203,
    CarShield         = 204,
    CarTeleport       = 205,
    CarMissile        = 206,
    CarUnbalancer     = 207,
    CarMinimalisation = 208,
    CarNitro          = 209
}


public struct PowerUpWeightContainer
{
   public  PowerUpType powerUpType;
   public  int Weight;
}

/// <summary>
/// Starts at 1, so default(PurchaseType), which is 0, matches no member.
/// </summary>
public enum PurchaseType
    {
        inApp   = 1,
        gold    = 2,
        diamond = 3
    }

/// <summary>
/// Starts at 1, so an unset RoomType (0) is none of these.
/// </summary>
public enum RoomType
{
    RoomTypePlayer   = 1,
    RoomTypeOneBot   = 2,
    RoomTypeFullBot  = 3,
}

public enum RopePlayerAnimationState
{
    idle,
    run,
    throwRope,
    swing,
    falling,
    finish,
    onGround
}

public struct RunAIBehaviourStruct
{
    public bool  SpaceJump;
    public float FrontCheckDistance;
    public float SlideCheckDistance;

    public float PowerUpUsageRate;
    public float ClimbingRate;
    public float UpWallCheckDistance;
    public float JumpRate;
    public float SlowDownWeight;
}

public enum RunAIState
{
    Normal,
    Jump,
    Slide,
    Climb,
    DoubleJump,
}

public enum ServerType
{
   debug,
   testFlight,
   release
}

public enum SpineAnimationTypes
{
    idle,
    run,
    jump,
    slide,
    thunderDie,
    falling,
    finish,
    climbing,
    doubleJump,
    onGround,
    airFall,
    jetpack,
    swing,
    win,
    fail,
    rollOver,
}

public struct SpriteToRotationStruct
{
   public Sprite Image;
   public float  Rotation;
}

/// <summary>
/// Explicit values keep each name tied to its number even if members are reordered.
/// </summary>
public enum TerrainFillType
{
    closed        = 0,
    skirt         = 1,
    none          = 2,
    invertedClosed  = 3,
    fillOnlyClosed  = 4,
    fillOnlySkirt    = 5
}

public enum TerrainMaterialType
{
        SandTerrainMaterial          = 0,
        RockTerrainMaterial          = 1,
        PipeMaterial                 = 2,
        MossyTerrainMaterial         = 3,
        ForestTerrainMaterial        = 4,
        ForegroundTerrainMaterial    = 5,
        CaveTerrainMaterial          = 6,
        PipeMaterialGround           = 7,
        PipeMaterialMid              = 8,
        IceTerrainMaterial           = 9,
        DesertTerrainMaterial        = 10,
        RopeIceGroundMaterial        = 11,
        RopeIceCeilingMaterial       = 12,
        RopeIceMidMaterial           = 13,
        RopeDesertGroundMaterial     = 14,
        RopeDesertCeilingMaterial    = 15,
        RopeDesertMidMaterial        = 16               
}

public enum TutorialActionType
{
    ModeSelectRun,
    ModeSelectCar,
    ActivateChest,
    OpenChest,
    ShowNextReward,
    ShowRopeTooltip
}

public enum TutorialPointerType
{
    top,
    bottom
}

public enum VehicleSpineAnimTypes
{
    Ride,
    Gas,
    Brake
}

public enum VisualEffectType
{
    none,
    highSpeed,
    shield,
    freeze,
    thunderbolt,
    doubleJump,
    reborn,
    alive,
    teleport,
    tornado,
    fallEffect,
    death,
    dust,
    ghostEffect,
    rocket,
    lightningOrb,
    shocked,
    lightningStrike,
    explosion,
    slide,
    changeSize,
    hotShoes,
    ceilDust,
    nitro
}
