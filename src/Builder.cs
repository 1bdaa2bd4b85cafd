/*
 * Loads, builds and saves 2D levels. Level JSON is read from disk into a shared
 * TerrainDataContainer, start and finish markers are placed from it, map items are instantiated
 * from integer type codes, and terrain prefabs and fill modes are chosen from their own codes.
 * Loading runs ReadDataFromRootDirectory, then JsonUtility, then the ReBuildTerrain hook. Saving
 * runs the other way: each Ferr2D terrain's path vertices are copied into the container before
 * JsonUtility.ToJson. InitMapObjects needs the container loaded and fills the podium positions
 * through InitPlatforms, which GetPlayerPlatformPosition and GetLastPlayerPosition then read.
 */
using System.Collections.Generic;
using System.IO;
using System.Security.Permissions;
using UnityEngine;

/// <summary>
/// As a MonoBehaviour, its public fields appear in the Unity inspector, and Instantiate,
/// DestroyImmediate and FindObjectsOfType are called as inherited Object statics.
/// </summary>
public class Builder : MonoBehaviour
{
    public EBuilderMode BuilderMode;
    /// <summary>
    /// Every prefab reference comes from this object: map items, start and finish markers and
    /// terrain pieces. Any field that a level actually reaches must be assigned, because
    /// Instantiate throws when given a null prefab.
    /// </summary>
    public BuilderData Data;
    /// <summary>
    /// ClearTerrainData empties these terrains and SerializeMapData reads their paths. The array
    /// starts null, so it must be assigned before either method runs. When saving, entry i here
    /// pairs with Data[i] in the container.
    /// </summary>
    public Ferr2DT_PathTerrain[] TerrainPathDatas = null;
    /// <summary>
    /// InitMapObjects, InitPlatforms and SerializeMapData all share this level data.
    /// LoadDataFromPath replaces the whole object, while SerializeMapData edits it in place.
    /// </summary>
    public TerrainPathDataContainer TerrainDataContainer = null;
    /// <summary>
    /// InitPlatforms fills indices 0, 1 and 2 with the first, second and third place podium
    /// positions, taken from the container's Platform entries.
    /// </summary>
    public Vector2[] PlayerPlatformPositisons;
    public SparseGraph<GraphNode, GraphEdge> GraphData;

    /// <summary>
    /// For each marker, a scene object named StartPoint or FinishPoint is reused if one exists;
    /// otherwise the prefab is instantiated. The marker is then moved to the container's point.
    /// TerrainDataContainer must be loaded first, and the platforms are set up only after both
    /// markers.
    /// </summary>
    public virtual void InitMapObjects()
    {
        // GameObject.Find returns only active objects, so an inactive StartPoint already in the
        // scene is not reused and a second one is created.
        GameObject startObj = GameObject.Find("StartPoint");
        if (startObj == null)
        {
            startObj = Instantiate(Data.StartPointPrefab);
            // The copy takes the prefab's name, so a later call finds and reuses it only when that
            // name is StartPoint.
            startObj.name = Data.StartPointPrefab.name;
        }

        // The Vector2 point converts to a Vector3 with z set to 0, so any z the reused object had
        // is overwritten.
        startObj.transform.position = TerrainDataContainer.StartPoint;

        GameObject finishObj = GameObject.Find("FinishPoint");
        if (finishObj == null)
        {
            finishObj = Instantiate(Data.EndPointPrefab);
            // The same lookup rule applies as for the start marker: later calls reuse this copy
            // only if the prefab is named FinishPoint.
            finishObj.name = Data.EndPointPrefab.name;
        }

        finishObj.transform.position = TerrainDataContainer.FinishPoint;

        // This call is virtual, so an override decides how PlayerPlatformPositisons gets filled
        // for the podium queries below.
        InitPlatforms();
    }

    public void ClearTerrainData()
    {
        // ClearPoints is called on each terrain in array order. A null TerrainPathDatas throws
        // before any terrain is cleared, and a null entry throws at its index after earlier
        // entries are already cleared.
        for (int i = 0; i < TerrainPathDatas.Length; i++)
        {
            TerrainPathDatas[i].ClearPoints();
        }
    }

    /// <summary>
    /// Turns one saved item into a scene object. The int code is resolved through GetMapObjectType,
    /// the matching prefab from Data is cloned, and the item's id, resolved type, scale, position
    /// and rotation go to the clone's MapObject via SetData. This method sets no transform itself;
    /// only SetData receives those values.
    /// </summary>
    public GameObject GenerateMapObject(MapItemObject mapItem)
    {
        GameObject targetObject;

        // The switch runs on the resolved enum, not the raw code. For example, code 15 resolves to
        // bigRock1 and picks Data.BigRock1, and code 27 resolves to rockHead1 and picks
        // Data.RockHead1.
        switch (GetMapObjectType(mapItem.ObjectType))
        {
            case MapObjectType.vehicleBridge:
                targetObject = Data.VehicleBridge;
                break;
            case MapObjectType.vehicleAccelerator:
                targetObject = Data.VehicleAccelerator;
                break;
            case MapObjectType.vehicleRamp:
                targetObject = Data.VehicleRamp;
                break;
            case MapObjectType.accelerator:
                targetObject = Data.RunnerAccelerator;
                break;
            case MapObjectType.paddle:
                targetObject = Data.RunnerPaddle;
                break;
            case MapObjectType.powerUpBox:
                targetObject = Data.RunnerPowerBox;
                break;
            case MapObjectType.ropeAccelerator:
                targetObject = Data.RopeAccelerator;
                break;
            case MapObjectType.tree:
                targetObject = Data.RunnerTree;
                break;
            case MapObjectType.statue:
                targetObject = Data.RunnerStatue;
                break;
            case MapObjectType.ropePipeEdge:
                targetObject = Data.RopePipeEdge;
                break;
            case MapObjectType.debugText:
                targetObject = Data.DebugText;
                break;
            case MapObjectType.podium:
                targetObject = Data.Podium;
                break;
            case MapObjectType.bigRock1:
                targetObject = Data.BigRock1;
                break;
            case MapObjectType.bigRock2:
                targetObject = Data.BigRock2;
                break;
            case MapObjectType.bush1:
                targetObject = Data.Bush1;
                break;
            case MapObjectType.bush2:
                targetObject = Data.Bush2;
                break;
            case MapObjectType.hole1:
                targetObject = Data.Hole1;
                break;
            case MapObjectType.hole2:
                targetObject = Data.Hole2;
                break;

            case MapObjectType.hole3:
                targetObject = Data.Hole3;
                break;
            case MapObjectType.littleTree1:
                targetObject = Data.LittleTree1;
                break;
            case MapObjectType.littleTree2:
                targetObject = Data.LittleTree2;
                break;
            case MapObjectType.littleTree3:
                targetObject = Data.LittleTree3;
                break;
            case MapObjectType.littleTree4:
                targetObject = Data.LittleTree4;
                break;
            case MapObjectType.littleTree5:
                targetObject = Data.LittleTree5;
                break;
            case MapObjectType.littleTree6:
                targetObject = Data.LittleTree6;
                break;
            case MapObjectType.rock1:
                targetObject = Data.Rock1;
                break;
            case MapObjectType.rock2:
                targetObject = Data.Rock2;
                break;
            case MapObjectType.rock3:
                targetObject = Data.Rock3;
                break;
            case MapObjectType.rock4:
                targetObject = Data.Rock4;
                break;
            case MapObjectType.rockHead1:
                targetObject = Data.RockHead1;
                break;
            case MapObjectType.rockHead2:
                targetObject = Data.RockHead2;
                break;
            case MapObjectType.wood:
                targetObject = Data.Wood;
                break;
            case MapObjectType.bush3:
                targetObject = Data.Bush3;
                break;
            case MapObjectType.ivyLeaf1:
                targetObject = Data.IvyLeaf;
                break;
            case MapObjectType.ivyStain1:
                targetObject = Data.IvyStain1;
                break;
            case MapObjectType.ivyStain2:
                targetObject = Data.IvyStain2;
                break;
            case MapObjectType.ivyStain3:
                targetObject = Data.IvyStain3;
                break;
            case MapObjectType.ivyStain4:
                targetObject = Data.IvyStain4;
                break;
            case MapObjectType.spike:
                targetObject = Data.Spike;
                break;
            case MapObjectType.vehiclePowerUpBox:
                targetObject = Data.VehiclePowerupBox;
                break;
            case MapObjectType.speedBump:
                targetObject = Data.SpeedBump;
                break;
            case MapObjectType.ropePodium:
                targetObject = Data.RopePodium;
                break;
            case MapObjectType.gem_ice1:
                targetObject = Data.GemIce1;
                break;
            case MapObjectType.gem_ice2:
                targetObject = Data.GemIce2;
                break;
            case MapObjectType.gem_ice3:
                targetObject = Data.GemIce3;
                break;
            case MapObjectType.hole_ice1:
                targetObject = Data.HoleIce1;
                break;
            case MapObjectType.hole_ice2:
                targetObject = Data.HoleIce2;
                break;
            case MapObjectType.hole_ice3:
                targetObject = Data.HoleIce3;
                break;
            case MapObjectType.hole_ice4:
                targetObject = Data.HoleIce4;
                break;
            case MapObjectType.littleTree_ice1:
                targetObject = Data.LittleTreeIce1;
                break;
            case MapObjectType.littleTree_ice2:
                targetObject = Data.LittleTreeIce2;
                break;
            case MapObjectType.littleTree_ice3:
                targetObject = Data.LittleTreeIce3;
                break;
            case MapObjectType.littleTree_ice4:
                targetObject = Data.LittleTreeIce4;
                break;
            case MapObjectType.rock_ice1:
                targetObject = Data.RockIce1;
                break;
            case MapObjectType.rock_ice2:
                targetObject = Data.RockIce2;
                break;
            case MapObjectType.rock_ice3:
                targetObject = Data.RockIce3;
                break;
            case MapObjectType.rock_ice4:
                targetObject = Data.RockIce4;
                break;
            case MapObjectType.statue_ice:
                targetObject = Data.StatueIce;
                break;
            case MapObjectType.tree_ice1:
                targetObject = Data.TreeIce1;
                break;
            case MapObjectType.tree_ice2:
                targetObject = Data.TreeIce2;
                break;
            case MapObjectType.tree_ice3:
                targetObject = Data.TreeIce3;
                break;
            case MapObjectType.wood_ice:
                targetObject = Data.WoodIce;
                break;
            case MapObjectType.terra_ice1:
                targetObject = Data.TerraIce1;
                break;
            case MapObjectType.terra_ice2:
                targetObject = Data.TerraIce2;
                break;
            case MapObjectType.terra_ice3:
                targetObject = Data.TerraIce3;
                break;
            case MapObjectType.terra_ice4:
                targetObject = Data.TerraIce4;
                break;
            case MapObjectType.flowers_blue:
                targetObject = Data.FlowersBlue;
                break;
            case MapObjectType.flowers_green:
                targetObject = Data.FlowersGreen;
                break;
            case MapObjectType.flowers_white:
                targetObject = Data.FlowersWhite;
                break;
            case MapObjectType.flowers_red:
                targetObject = Data.FlowersRed;
                break;
            case MapObjectType.flowers_yellow:
                targetObject = Data.FlowersYellow;
                break;
            case MapObjectType.flowers_yellow2:
                targetObject = Data.FlowersYellow2;
                break;
            case MapObjectType.flowers_yellowAndWhite:
                targetObject = Data.FlowersYellowAndWhite;
                break;
            case MapObjectType.ivy_1:
                targetObject = Data.Ivy1;
                break;
            case MapObjectType.ivy_3:
                targetObject = Data.Ivy3;
                break;
            case MapObjectType.woodBlock1:
                targetObject = Data.WoodBlock1;
                break;
            case MapObjectType.woodBlock2:
                targetObject = Data.WoodBlock2;
                break;
            case MapObjectType.woodBlock3:
                targetObject = Data.WoodBlock3;
                break;
            case MapObjectType.firstPlace:
                targetObject = Data.FirstPlace;
                break;
            case MapObjectType.secondPlace:
                targetObject = Data.SecondPlace;
                break;
            case MapObjectType.thirdPlace:
                targetObject = Data.ThirdPlace;
                break;
            case MapObjectType.desert_bush1:
                targetObject = Data.DesertBush1;
                break;
            case MapObjectType.desert_hole1:
                targetObject = Data.DesertHole1;
                break;
            case MapObjectType.desert_hole2:
                targetObject = Data.DesertHole2;
                break;
            case MapObjectType.desert_hole3:
                targetObject = Data.DesertHole3;
                break;
            case MapObjectType.desert_cactus1:
                targetObject = Data.DesertCactus1;
                break;
            case MapObjectType.desert_cactus2:
                targetObject = Data.DesertCactus2;
                break;
            case MapObjectType.desert_cactus3:
                targetObject = Data.DesertCactus3;
                break;
            case MapObjectType.desert_cactus4:
                targetObject = Data.DesertCactus4;
                break;
            case MapObjectType.desert_rock1:
                targetObject = Data.DesertRock1;
                break;
            case MapObjectType.desert_rock2:
                targetObject = Data.DesertRock2;
                break;
            case MapObjectType.desert_rock3:
                targetObject = Data.DesertRock3;
                break;
            case MapObjectType.desert_rock4:
                targetObject = Data.DesertRock4;
                break;
            case MapObjectType.desert_rock5:
                targetObject = Data.DesertRock5;
                break;
            case MapObjectType.desert_rock6:
                targetObject = Data.DesertRock6;
                break;
            case MapObjectType.desert_rocksand1:
                targetObject = Data.DesertRockSand1;
                break;
            case MapObjectType.winter_spike:
                targetObject = Data.WinterSpike;
                break;
            case MapObjectType.finish_temple_forest:
                targetObject = Data.FinishTempleForest;
                break;
            case MapObjectType.finish_line_forest1:
                targetObject = Data.FinishLineForest1;
                break;
            case MapObjectType.finish_line_forest2:
                targetObject = Data.FinishLineForest2;
                break;
            case MapObjectType.start_totem_forest:
                targetObject = Data.StartTotemForest;
                break;
            case MapObjectType.start_line_forest1:
                targetObject = Data.StartLineForest1;
                break;
            case MapObjectType.start_line_forest2:
                targetObject = Data.StartLineForest2;
                break;
            case MapObjectType.rock_head_front:
                targetObject = Data.RockHeadFront;
                break;
            case MapObjectType.root:
                targetObject = Data.RootObject;
                break;
            case MapObjectType.Ivy2BC1:
                targetObject = Data.Ivy2BC1;
                break;
            case MapObjectType.Ivy2BC2:
                targetObject = Data.Ivy2BC2;
                break;
            case MapObjectType.Ivy3BC1:
                targetObject = Data.Ivy3BC1;
                break;
            case MapObjectType.Ivy3BC2:
                targetObject = Data.Ivy3BC2;
                break;
            case MapObjectType.skull_rope1:
                targetObject = Data.SkullRope1;
                break;
            case MapObjectType.skull_rope2:
                targetObject = Data.SkullRope2;
                break;
            case MapObjectType.start_totem_winter:
                targetObject = Data.StartTotemWinter;
                break;
            case MapObjectType.finish_temple_winter:
                targetObject = Data.FinishTempleWinter;
                break;
            case MapObjectType.skull_rope_ice1:
                targetObject = Data.SkullRopeIce1;
                break;
            case MapObjectType.skull_rope_ice2:
                targetObject = Data.SkullRopeIce2;
                break;
            case MapObjectType.start_totem_desert:
                targetObject = Data.StartTotemDesert;
                break;
            case MapObjectType.start_line_desert1:
                targetObject = Data.StartLineDesert1;
                break;
            case MapObjectType.start_line_desert2:
                targetObject = Data.StartLineDesert2;
                break;
            case MapObjectType.finish_temple_desert:
                targetObject = Data.FinishTempleDesert;
                break;
            case MapObjectType.finish_line_desert1:
                targetObject = Data.FinishLineDesert1;
                break;
            case MapObjectType.finish_line_desert2:
                targetObject = Data.FinishLineDesert2;
                break;
            case MapObjectType.rope_skull_desert1:
                targetObject = Data.RopeSkullDesert1;
                break;
            case MapObjectType.rope_skull_desert2:
                targetObject = Data.RopeSkullDesert2;
                break;

            // GetMapObjectType can also return ropePaddle (code 6) and ropeDeadPool (code 7).
            // Neither has a case above, so those two codes clone the start point prefab.
            default:
                targetObject = Data.StartPointPrefab;
                break;
        }

        // Instantiate with only the prefab gives a clone with no parent, at the prefab's own
        // stored position and rotation.
        GameObject go = Instantiate(targetObject);
        // Every prefab the switch can reach needs a MapObject on its root object, because SetData
        // is called on the result with no null check.
        MapObject mapObject = go.GetComponent<MapObject>();
        // ObjectType records the resolved enum, so codes 6 and 7 store ropePaddle or ropeDeadPool
        // even though a start point prefab was cloned.
        MapObjectData mapObjectData = new MapObjectData()
        {
            Id = mapItem.Id,
            ObjectType = GetMapObjectType(mapItem.ObjectType),
            Scale = mapItem.Scale,
            Position = mapItem.Position,
            Rotation = mapItem.Rotation
        };

        mapObject.SetData(mapObjectData);
        return go;
    }

    /// <summary>
    /// The base version creates nothing and returns null, so a caller using a plain Builder
    /// receives null.
    /// </summary>
    public virtual GameObject GenerateMustMapObjects(MapItemObject mapItem)
    {
        return null;
    }

    /// <summary>
    /// Translates the integer kept in MapItemObject.ObjectType into the enum. The codes do not
    /// follow enum order: for example, 68 is hole3, 111 is hole_ice3, and 92 sits among the desert
    /// cacti as desert_rocksand1.
    /// </summary>
    public MapObjectType GetMapObjectType(int objectType)
    {
        MapObjectType mapObjectType;

        switch (objectType)
        {
            case 8:
                mapObjectType = MapObjectType.vehicleBridge;
                break;
            case 9:
                mapObjectType = MapObjectType.vehicleAccelerator;
                break;
            case 0:
                mapObjectType = MapObjectType.accelerator;
                break;
            case 1:
                mapObjectType = MapObjectType.paddle;
                break;
            case 5:
                mapObjectType = MapObjectType.ropeAccelerator;
                break;
            case 6:
                mapObjectType = MapObjectType.ropePaddle;
                break;
            case 7:
                mapObjectType = MapObjectType.ropeDeadPool;
                break;
            case 2:
                mapObjectType = MapObjectType.powerUpBox;
                break;
            case 3:
                mapObjectType = MapObjectType.tree;
                break;
            case 4:
                mapObjectType = MapObjectType.statue;
                break;
            case 12:
                mapObjectType = MapObjectType.ropePipeEdge;
                break;

            case 13:
                mapObjectType = MapObjectType.debugText;
                break;

            case 14:
                mapObjectType = MapObjectType.podium;
                break;
            case 15:
                mapObjectType = MapObjectType.bigRock1;
                break;
            case 16:
                mapObjectType = MapObjectType.bigRock2;
                break;
            case 17:
                mapObjectType = MapObjectType.bush1;
                break;
            case 18:
                mapObjectType = MapObjectType.bush2;
                break;
            case 19:
                mapObjectType = MapObjectType.hole1;
                break;
            case 20:
                mapObjectType = MapObjectType.hole2;
                break;
            case 68:
                mapObjectType = MapObjectType.hole3;
                break;
            case 21:
                mapObjectType = MapObjectType.littleTree1;
                break;
            case 22:
                mapObjectType = MapObjectType.littleTree2;
                break;
            case 71:
                mapObjectType = MapObjectType.littleTree3;
                break;
            case 72:
                mapObjectType = MapObjectType.littleTree4;
                break;
            case 73:
                mapObjectType = MapObjectType.littleTree5;
                break;
            case 74:
                mapObjectType = MapObjectType.littleTree6;
                break;
            case 23:
                mapObjectType = MapObjectType.rock1;
                break;
            case 24:
                mapObjectType = MapObjectType.rock2;
                break;
            case 25:
                mapObjectType = MapObjectType.rock3;
                break;
            case 26:
                mapObjectType = MapObjectType.rock4;
                break;
            case 27:
                mapObjectType = MapObjectType.rockHead1;
                break;
            case 28:
                mapObjectType = MapObjectType.rockHead2;
                break;
            case 29:
                mapObjectType = MapObjectType.wood;
                break;
            case 30:
                mapObjectType = MapObjectType.bush3;
                break;
            case 31:
                mapObjectType = MapObjectType.ivyLeaf1;
                break;
            case 32:
                mapObjectType = MapObjectType.ivyStain1;
                break;
            case 33:
                mapObjectType = MapObjectType.ivyStain2;
                break;
            case 34:
                mapObjectType = MapObjectType.ivyStain3;
                break;
            case 35:
                mapObjectType = MapObjectType.ivyStain4;
                break;
            case 69:
                mapObjectType = MapObjectType.ivy_1;
                break;
            case 70:
                mapObjectType = MapObjectType.ivy_3;
                break;
            case 36:
                mapObjectType = MapObjectType.spike;
                break;
            case 10:
                mapObjectType = MapObjectType.vehiclePowerUpBox;
                break;
            case 11:
                mapObjectType = MapObjectType.vehicleRamp;
                break;
            case 37:
                mapObjectType = MapObjectType.speedBump;
                break;
            case 38:
                mapObjectType = MapObjectType.ropePodium;
                break;
            case 39:
                mapObjectType = MapObjectType.gem_ice1;
                break;
            case 40:
                mapObjectType = MapObjectType.gem_ice2;
                break;
            case 41:
                mapObjectType = MapObjectType.gem_ice3;
                break;
            case 42:
                mapObjectType = MapObjectType.hole_ice1;
                break;
            case 43:
                mapObjectType = MapObjectType.hole_ice2;
                break;
            case 111:
                mapObjectType = MapObjectType.hole_ice3;
                break;
            case 112:
                mapObjectType = MapObjectType.hole_ice4;
                break;
            case 44:
                mapObjectType = MapObjectType.littleTree_ice1;
                break;
            case 45:
                mapObjectType = MapObjectType.littleTree_ice2;
                break;
            case 46:
                mapObjectType = MapObjectType.littleTree_ice3;
                break;
            case 54:
                mapObjectType = MapObjectType.littleTree_ice4;
                break;
            case 47:
                mapObjectType = MapObjectType.rock_ice1;
                break;
            case 48:
                mapObjectType = MapObjectType.rock_ice2;
                break;
            case 55:
                mapObjectType = MapObjectType.rock_ice3;
                break;
            case 56:
                mapObjectType = MapObjectType.rock_ice4;
                break;
            case 50:
                mapObjectType = MapObjectType.tree_ice1;
                break;
            case 51:
                mapObjectType = MapObjectType.tree_ice2;
                break;
            case 52:
                mapObjectType = MapObjectType.tree_ice3;
                break;
            case 53:
                mapObjectType = MapObjectType.wood_ice;
                break;
            case 49:
                mapObjectType = MapObjectType.statue_ice;
                break;
            case 57:
                mapObjectType = MapObjectType.terra_ice1;
                break;
            case 58:
                mapObjectType = MapObjectType.terra_ice2;
                break;
            case 59:
                mapObjectType = MapObjectType.terra_ice3;
                break;
            case 60:
                mapObjectType = MapObjectType.terra_ice4;
                break;
            case 61:
                mapObjectType = MapObjectType.flowers_blue;
                break;
            case 62:
                mapObjectType = MapObjectType.flowers_green;
                break;
            case 63:
                mapObjectType = MapObjectType.flowers_red;
                break;
            case 64:
                mapObjectType = MapObjectType.flowers_white;
                break;
            case 65:
                mapObjectType = MapObjectType.flowers_yellow;
                break;
            case 66:
                mapObjectType = MapObjectType.flowers_yellow2;
                break;
            case 67:
                mapObjectType = MapObjectType.flowers_yellowAndWhite;
                break;
            case 75:
                mapObjectType = MapObjectType.woodBlock1;
                break;
            case 76:
                mapObjectType = MapObjectType.woodBlock2;
                break;
            case 77:
                mapObjectType = MapObjectType.woodBlock3;
                break;
            case 78:
                mapObjectType = MapObjectType.firstPlace;
                break;
            case 79:
                mapObjectType = MapObjectType.secondPlace;
                break;
            case 80:
                mapObjectType = MapObjectType.thirdPlace;
                break;
            case 87:
                mapObjectType = MapObjectType.desert_bush1;
                break;
            case 88:
                mapObjectType = MapObjectType.desert_hole1;
                break;
            case 89:
                mapObjectType = MapObjectType.desert_hole2;
                break;
            case 90:
                mapObjectType = MapObjectType.desert_hole3;
                break;
            case 91:
                mapObjectType = MapObjectType.desert_cactus1;
                break;
            case 93:
                mapObjectType = MapObjectType.desert_cactus2;
                break;
            case 94:
                mapObjectType = MapObjectType.desert_cactus3;
                break;
            case 95:
                mapObjectType = MapObjectType.desert_cactus4;
                break;
            case 81:
                mapObjectType = MapObjectType.desert_rock1;
                break;
            case 82:
                mapObjectType = MapObjectType.desert_rock2;
                break;
            case 83:
                mapObjectType = MapObjectType.desert_rock3;
                break;
            case 84:
                mapObjectType = MapObjectType.desert_rock4;
                break;
            case 85:
                mapObjectType = MapObjectType.desert_rock5;
                break;
            case 86:
                mapObjectType = MapObjectType.desert_rock6;
                break;
            case 92:
                mapObjectType = MapObjectType.desert_rocksand1;
                break;
            case 96:
                mapObjectType = MapObjectType.winter_spike;
                break;
            case 97:
                mapObjectType = MapObjectType.finish_temple_forest;
                break;
            case 98:
                mapObjectType = MapObjectType.finish_line_forest1;
                break;
            case 99:
                mapObjectType = MapObjectType.finish_line_forest2;
                break;
            case 100:
                mapObjectType = MapObjectType.start_totem_forest;
                break;
            case 101:
                mapObjectType = MapObjectType.start_line_forest1;
                break;
            case 102:
                mapObjectType = MapObjectType.start_line_forest2;
                break;
            case 103:
                mapObjectType = MapObjectType.rock_head_front;
                break;
            case 104:
                mapObjectType = MapObjectType.root;
                break;
            case 105:
                mapObjectType = MapObjectType.Ivy2BC1;
                break;
            case 106:
                mapObjectType = MapObjectType.Ivy2BC2;
                break;
            case 107:
                mapObjectType = MapObjectType.Ivy3BC1;
                break;
            case 108:
                mapObjectType = MapObjectType.Ivy3BC2;
                break;
            case 109:
                mapObjectType = MapObjectType.skull_rope1;
                break;
            case 110:
                mapObjectType = MapObjectType.skull_rope2;
                break;
            case 113:
                mapObjectType = MapObjectType.start_totem_winter;
                break;
            case 114:
                mapObjectType = MapObjectType.finish_temple_winter;
                break;
            case 115:
                mapObjectType = MapObjectType.skull_rope_ice1;
                break;
            case 116:
                mapObjectType = MapObjectType.skull_rope_ice2;
                break;
            case 117:
                mapObjectType = MapObjectType.start_totem_desert;
                break;
            case 118:
                mapObjectType = MapObjectType.start_line_desert1;
                break;
            case 119:
                mapObjectType = MapObjectType.start_line_desert2;
                break;
            case 120:
                mapObjectType = MapObjectType.finish_temple_desert;
                break;
            case 121:
                mapObjectType = MapObjectType.finish_line_desert1;
                break;
            case 122:
                mapObjectType = MapObjectType.finish_line_desert2;
                break;
            case 123:
                mapObjectType = MapObjectType.rope_skull_desert1;
                break;
            case 124:
                mapObjectType = MapObjectType.rope_skull_desert2;
                break;

            // Every code from 0 to 124 has its own case, so only values outside that range land
            // here. They still produce rockHead1, the same result as code 27, rather than an
            // error.
            default:
                mapObjectType = MapObjectType.rockHead1;
                break;
        }

        return mapObjectType;
    }
    /// <summary>
    /// Destroys the GameObject of every active Ferr2D_Path, then of every active MapObject, leaving
    /// the scene without terrain paths or map items. DestroyImmediate removes them at once and also
    /// works in edit mode, where Destroy cannot be called.
    /// </summary>
    public void ClearScene()
    {
        Ferr2D_Path[] pathList = FindObjectsOfType<Ferr2D_Path>();

        foreach (Ferr2D_Path path in pathList)
        {
            DestroyImmediate(path.gameObject);
        }

        // This search runs after the path objects are gone, so a MapObject that was a child of a
        // destroyed path is not found again.
        MapObject[] mapObjectList = FindObjectsOfType<MapObject>();

        foreach (MapObject item in mapObjectList)
        {
            DestroyImmediate(item.gameObject);
        }
    }

    /// <summary>
    /// Empty in the base class. LoadDataFromPath calls it right after replacing
    /// TerrainDataContainer, so an override is where loaded data becomes terrain.
    /// </summary>
    public virtual void ReBuildTerrain()
    {
    }

    /// <summary>
    /// Picks a terrain prefab by material code and returns a new clone with no parent. Code 2 gives
    /// the pipe prefab, 7 and 8 the pipe ground and mid prefabs, 9 ice and 10 desert. Codes 11 to
    /// 13 give rope ice ground, ceiling and mid, and 14 to 16 do the same for desert.
    /// </summary>
    public virtual GameObject InstantiateTerrain(int materialType)
    {
        GameObject targetObject;

        switch (materialType)
        {
            case 2:
                targetObject = Data.PipeTerrainPrefab;
                break;
            case 3:
                targetObject = Data.MossyTerrainPrefab;
                break;
            case 9:
                targetObject = Data.IceTerrainPrefab;
                break;
            case 8:
                targetObject = Data.PipeMidMaterialTerrainPrefab;
                break;
            case 7:
                targetObject = Data.PipeGroundMaterialTerrainPrefab;
                break;
            case 10:
                targetObject = Data.DesertTerrainPrefab;
                break;
            case 12:
                targetObject = Data.RopeIceCeilingTerrainPrefab;
                break;
            case 13:
                targetObject = Data.RopeIceMidTerrainPrefab;
                break;
            case 11:
                targetObject = Data.RopeIceGroundTerrainPrefab;
                break;
            case 15:
                targetObject = Data.RopeDesertCeilingTerrainPrefab;
                break;
            case 16:
                targetObject = Data.RopeDesertMidTerrainPrefab;
                break;
            case 14:
                targetObject = Data.RopeDesertGroundTerrainPrefab;
                break;
            // Code 3 and every unlisted code, such as 0, 1, 4 to 6, anything above 16 or a
            // negative value, give the mossy prefab.
            default:
                targetObject = Data.MossyTerrainPrefab;
                break;
        }

        return Instantiate(targetObject);
    }

    /// <summary>
    /// Maps a stored fill code to a Ferr2D fill mode: 0 Closed, 1 Skirt, 3 InvertedClosed, 4
    /// FillOnlyClosed, 5 FillOnlySkirt.
    /// </summary>
    public Ferr2DT_FillMode GetFillType(int fillType)
    {
        Ferr2DT_FillMode ferrFillMode = Ferr2DT_FillMode.None;
        switch (fillType)
        {
            case 0:
                ferrFillMode = Ferr2DT_FillMode.Closed;
                break;
            case 1:
                ferrFillMode = Ferr2DT_FillMode.Skirt;
                break;
            case 2:
                ferrFillMode = Ferr2DT_FillMode.None;
                break;
            case 3:
                ferrFillMode = Ferr2DT_FillMode.InvertedClosed;
                break;
            case 4:
                ferrFillMode = Ferr2DT_FillMode.FillOnlyClosed;
                break;
            case 5:
                ferrFillMode = Ferr2DT_FillMode.FillOnlySkirt;
                break;

            // The default leaves the starting value in place, so code 2 and any code outside 0 to
            // 5 both return None.
            default:
                break;
        }

        return ferrFillMode;
    }
    /// <summary>
    /// Does nothing in the base class; the index matters only to an override.
    /// </summary>
    public virtual void LoadDataFromJson(int index) { }
    /// <summary>
    /// fileName is resolved against the directory named in root.txt. The parsed container replaces
    /// the current one before ReBuildTerrain runs, so the hook always sees the newly loaded data.
    /// </summary>
    public void LoadDataFromPath(string fileName)
    {
        string levelJson = ReadDataFromRootDirectory(fileName);

        // The previous container object is dropped outright; nothing from it, such as its
        // platforms or terrain entries, carries over into the new one.
        TerrainDataContainer = JsonUtility.FromJson<TerrainPathDataContainer>(levelJson);

        ReBuildTerrain();
    }

    /// <summary>
    /// Writes the path vertices of each terrain into the loaded container, keeping its start,
    /// finish, items, platforms, material and fill. With no container loaded, those are left at
    /// their defaults and the podium platforms are empty.
    /// </summary>
    public string SerializeMapData() //Map Data Serialize 
    {
        // The container in use is kept, so the loaded level data is saved along with the paths.
        if (TerrainDataContainer == null)
        {
            TerrainDataContainer = new TerrainPathDataContainer();
        }

        // After these three lines every podium Platform exists, so InitPlatforms, which reads
        // PlatformPosition from each, does not meet a null after a save.
        TerrainDataContainer.FirstPlace = TerrainDataContainer.FirstPlace ?? new Platform();
        TerrainDataContainer.SecondPlace = TerrainDataContainer.SecondPlace ?? new Platform();
        TerrainDataContainer.ThirdPlace = TerrainDataContainer.ThirdPlace ?? new Platform();

        // Entries are reused by position in the old array, and the new array matches the terrain
        // count. With 3 old entries and 2 terrains, entries 0 and 1 are kept and 2 is dropped.
        // With 2 old entries and 4 terrains, entries 2 and 3 are fresh, with material and fill 0
        // and no position or vertex scales.
        TerrainPathData[] previousData = TerrainDataContainer.Data;
        TerrainDataContainer.Data = new TerrainPathData[TerrainPathDatas.Length];

        for (int i = 0; i < TerrainPathDatas.Length; i++)
        {
            // Each terrain must have a Path. Its pathVerts are read at call time, so the saved
            // points are whatever the vertices are at that moment.
            List<Vector2> pathPointList = TerrainPathDatas[i].Path.pathVerts;

            TerrainPathData terrainPathData = (previousData != null && i < previousData.Length && previousData[i] != null)
                ? previousData[i]
                : new TerrainPathData();
            // A new list is assigned rather than the old one cleared, so a reused entry's earlier
            // points are discarded, never appended to. A terrain with no vertices saves an empty
            // list.
            terrainPathData.PathPoints = new List<Vector2>();

            for (int j = 0; j < pathPointList.Count; j++)
            {
                terrainPathData.PathPoints.Add(new Vector2(pathPointList[j].x, pathPointList[j].y));
            }

            TerrainDataContainer.Data[i] = terrainPathData;
        }

        // ToJson writes the whole container in compact form, including Weather, Checkpoints and
        // MapItemObjects. The container stays modified after the call, so later reads see the new
        // Data.
        string jsonString = JsonUtility.ToJson(TerrainDataContainer);

        return jsonString;
    }

    /// <summary>
    /// Loads a TextAsset from a Resources folder's SavedLevels subfolder, with mapName given
    /// without its extension as Resources.Load expects. A missing asset leaves target null, and
    /// reading its text then throws.
    /// </summary>
    public string ReadDataFromText(string mapName)
    {
        TextAsset target = Resources.Load("SavedLevels/" + mapName) as TextAsset;
        string fileData = target.text;

        return fileData;
    }

    /// <summary>
    /// Reads root.txt from disk under Application.dataPath/Resources, treats its entire text as a
    /// directory, and reads fileName from that directory. It returns null when either read fails.
    /// </summary>
    public string ReadDataFromRootDirectory(string fileName)
    {
        string filePath = Application.dataPath + "/Resources/root.txt";
        string rootDirectory = ReadDataFromPath(filePath);
        // If root.txt can't be read, rootDirectory is null and Path.Combine throws. If fileName is
        // an absolute path, Path.Combine returns it unchanged and the root directory is ignored.
        string targetPath = Path.Combine(rootDirectory, fileName);

        string targetData = ReadDataFromPath(targetPath);

        return targetData;
    }

    /// <summary>
    /// Returns the whole file as one string, or null on any failure. Failures include a missing
    /// file, since FileMode.Open never creates one, denied access, or a read error. Callers see
    /// null, never an exception.
    /// </summary>
    public string ReadDataFromPath(string path)
    {
        string text = null;
        try
        {
            // The using blocks close the reader and the stream even when reading throws, so the
            // file is not left open.
            using (FileStream fs = new FileStream(path, FileMode.Open))
            {
                using (StreamReader sr = new StreamReader(fs))
                {
                    text = sr.ReadToEnd();
                }
            }
        }
        catch (System.Exception)
        {
        }

        return text;
    }

    /// <summary>
    /// Maps a finishing rank to where that player stands. Ranks 1 to 3 return podium indices 0 to
    /// 2, and rank 4 returns the spot from GetLastPlayerPosition. Ranks -1 to -3 return that spot
    /// moved 1 to 3 units left; for example, a spot of (10, 2) gives (8, 2) for rank -2. Any other
    /// rank, including 0, returns first place.
    /// </summary>
    public Vector2 GetPlayerPlatformPosition(int rank)
    {
        // An empty array yields the origin. Otherwise the array must be non-null and hold at least
        // three entries, as InitPlatforms makes it, or ranks 2 and 3 index past the end.
        if (PlayerPlatformPositisons.Length == 0)
        { return new Vector2(0, 0); }

        switch (rank)
        {
            case -3:
                return GetLastPlayerPosition() - new Vector2(3, 0);
            case -2:
                return GetLastPlayerPosition() - new Vector2(2, 0);
            case -1:
                return GetLastPlayerPosition() - new Vector2(1, 0);
            case 1:
                return PlayerPlatformPositisons[0];
            case 2:
                return PlayerPlatformPositisons[1];
            case 3:
                return PlayerPlatformPositisons[2];
            case 4:
                return GetLastPlayerPosition();
            default:
                return PlayerPlatformPositisons[0];
        }
    }

    /// <summary>
    /// Finds the spot behind the podium by casting straight down from 3 units left of first place,
    /// for at most 100 units. The point on the first collider hit is returned.
    /// </summary>
    public Vector2 GetLastPlayerPosition()
    {
        // The default layer mask is used, so any collider not on the Ignore Raycast layer can be
        // the hit, including terrain or a map object.
        RaycastHit2D hit = Physics2D.Raycast(PlayerPlatformPositisons[0] - new Vector2(3, 0), Vector2.down, 100f);
        Vector2 lastPlayerPosition = new Vector2(0, 0);

        if (hit.collider != null)
        {
            lastPlayerPosition = hit.point;
        }
        else
        {
            // With no hit, second place is mirrored away from third, giving 2 × second − third.
            // For example, second (5, 1) and third (8, 1) give (5, 1) − (3, 0) = (2, 1).
            lastPlayerPosition = PlayerPlatformPositisons[1] - (PlayerPlatformPositisons[2] - PlayerPlatformPositisons[1]);
        }

        return lastPlayerPosition;
    }

    /// <summary>
    /// Replaces the podium array with a new three-entry one, copying each Platform's
    /// PlatformPosition; PlayerPosition is not copied. TerrainDataContainer and all three of its
    /// Platform entries must be non-null.
    /// </summary>
    public virtual void InitPlatforms()
    {
        PlayerPlatformPositisons = new Vector2[3];
        PlayerPlatformPositisons[0] = TerrainDataContainer.FirstPlace.PlatformPosition;
        PlayerPlatformPositisons[1] = TerrainDataContainer.SecondPlace.PlatformPosition;
        PlayerPlatformPositisons[2] = TerrainDataContainer.ThirdPlace.PlatformPosition;
    }
}

/// <summary>
/// Serializable so JsonUtility can read and write it. Each public field's name is its JSON key, so
/// renaming a field stops files that use the old key from filling it.
/// </summary>
[System.Serializable]
public class TerrainPathDataContainer
{
    public int Weather;
    public Vector2 StartPoint;
    public Vector2 FinishPoint;
    public List<Vector2> Checkpoints;
    public Platform FirstPlace;
    public Platform SecondPlace;
    public Platform ThirdPlace;

    /// <summary>
    /// When saving, Data[i] belongs to TerrainPathDatas[i]. SerializeMapData replaces this array,
    /// reusing entries from the last load where indices match.
    /// </summary>
    public TerrainPathData[] Data;
    /// <summary>
    /// Each entry becomes one scene object when passed to GenerateMapObject.
    /// </summary>
    public MapItemObject[] MapItemObjects;

    /// <summary>
    /// Starts Checkpoints as an empty list, so a container created here, as SerializeMapData can
    /// do, holds a list rather than null. The platform and array fields start null.
    /// </summary>
    public TerrainPathDataContainer()
    {
        Checkpoints = new List<Vector2>();
    }
}

/// <summary>
/// Saved form of one terrain. SerializeMapData rewrites only PathPoints, so MaterialType, FillType,
/// Position and VertexScales come from the loaded file, or stay at 0 and null for a fresh entry.
/// </summary>
[System.Serializable]
public class TerrainPathData
{
    public int MaterialType;
    public int FillType;

    public Vector2 Position;
    public List<Vector2> PathPoints;
    public List<float> VertexScales;
}

/// <summary>
/// One placed item as stored in the level file. GenerateMapObject copies Id, Position, Rotation and
/// Scale unchanged into MapObjectData, and resolves ObjectType through GetMapObjectType.
/// </summary>
[System.Serializable]
public class MapItemObject
{
    public int Id;
    public int ObjectType;
    /// <summary>
    /// Kept as a Vector3, unlike the Vector2 points elsewhere, so a z value is saved and passed on
    /// too.
    /// </summary>
    public Vector3 Position;
    public float Rotation;
    public Vector2 Scale;
}

/// <summary>
/// A podium entry. InitPlatforms reads PlatformPosition, and SerializeMapData creates an empty one
/// when it is missing.
/// </summary>
[System.Serializable]
public class Platform
{
    public Vector2 PlatformPosition;
    public Vector2 PlayerPosition;
}
