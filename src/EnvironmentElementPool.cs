/*
 * Recycles instantiated map objects so callers can reuse them instead of creating new ones. Idle
 * objects sit deactivated in one list: AddObjectToPool hides an object and stores it, and
 * GetMapObject hands out the first stored object of the requested type. When none is stored,
 * GetMapObject instantiates a fresh one from the matching BuilderData prefab, and either way it
 * activates the object before returning it. Init must run before either call, since it creates the
 * list. An object that has been handed out stays out of the list until it comes back through
 * AddObjectToPool.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnvironmentElementPool : MonoBehaviour
{
    /// <summary>
    /// Prefab source for GenerateMapObject; each MapObjectType case reads one field of it, so it
    /// must be assigned before any pool miss happens.
    /// </summary>
    public BuilderData Data;

    /// <summary>
    /// Holds only deactivated objects waiting for reuse, of mixed types, in the order they were
    /// added; it stays null until Init runs.
    /// </summary>
    private List<MapObject> _pool;

    /// <summary>
    /// Creates an empty list and drops any objects stored earlier without destroying them, so they
    /// stay in the scene, inactive. Calling AddObjectToPool or GetMapObject before this throws a
    /// NullReferenceException because _pool is still null.
    /// </summary>
    public void Init()
    {
        _pool = new List<MapObject>();
    }

    public void AddObjectToPool(MapObject mapObject)
    {
        // The object is deactivated before storing so it is hidden and its updates stop while it
        // waits; GetMapObject reactivates it on reuse.
        mapObject.gameObject.SetActive(false);
        // Appended at the end, so among objects of one type the one stored earliest is reused
        // first; the same object added twice is stored twice.
        _pool.Add(mapObject);
    }

    /// <summary>
    /// Returns an active object of the given type, reused from the pool or newly instantiated; the
    /// caller holds it until it hands it back through AddObjectToPool.
    /// </summary>
    public MapObject GetMapObject(MapObjectType type)
    {
        MapObject mapObject = null;
        // Linear scan from the front, where the first match wins. Example: with [rock1 A, tree B,
        // rock1 C] stored, a request for rock1 returns A and leaves [tree B, rock1 C].
        for (int i = 0; i < _pool.Count; i++)
        {
            if (_pool[i].Data.ObjectType == type)
            {
                mapObject = _pool[i];
                // The break right after the removal means the index shift it causes is never read
                // by the loop.
                _pool.Remove(_pool[i]);
                break;
            }
        }

        // Pool miss. Example: requesting bush1 when only rock1 and tree entries are stored builds
        // a fresh bush1 and leaves the stored entries as they were.
        if (mapObject == null)
        {
            // The new instance is appended and then removed again at once, so the pool ends up
            // unchanged and the new object goes straight to the caller.
            _pool.Add(GenerateMapObject(type));
            mapObject = _pool[_pool.Count - 1];
            _pool.Remove(_pool[_pool.Count - 1]);
        }

        // GenerateMapObject returns null for a type with no case, an unassigned prefab field, or a
        // prefab without a MapObject component. In any of these cases mapObject is still null here
        // and this line throws.
        mapObject.gameObject.SetActive(true);
        return mapObject;
    }

    /// <summary>
    /// Picks the prefab field on Data that belongs to the type, instantiates a clone and returns
    /// that clone's MapObject component. The clone keeps the prefab's active state until
    /// GetMapObject sets it active.
    /// </summary>
    private MapObject GenerateMapObject(MapObjectType type)
    {
        GameObject prefab;
        switch (type)
        {
            case MapObjectType.tree: prefab = Data.RunnerTree; break;
            case MapObjectType.statue: prefab = Data.RunnerStatue; break;
            case MapObjectType.ropePipeEdge: prefab = Data.RopePipeEdge; break;
            case MapObjectType.debugText: prefab = Data.DebugText; break;
            case MapObjectType.podium: prefab = Data.Podium; break;
            case MapObjectType.bigRock1: prefab = Data.BigRock1; break;
            case MapObjectType.bigRock2: prefab = Data.BigRock2; break;
            case MapObjectType.bush1: prefab = Data.Bush1; break;
            case MapObjectType.bush2: prefab = Data.Bush2; break;
            case MapObjectType.hole1: prefab = Data.Hole1; break;
            case MapObjectType.hole2: prefab = Data.Hole2; break;
            case MapObjectType.hole3: prefab = Data.Hole3; break;
            case MapObjectType.littleTree1: prefab = Data.LittleTree1; break;
            case MapObjectType.littleTree2: prefab = Data.LittleTree2; break;
            case MapObjectType.littleTree3: prefab = Data.LittleTree3; break;
            case MapObjectType.littleTree4: prefab = Data.LittleTree4; break;
            case MapObjectType.littleTree5: prefab = Data.LittleTree5; break;
            case MapObjectType.littleTree6: prefab = Data.LittleTree6; break;
            case MapObjectType.rock1: prefab = Data.Rock1; break;
            case MapObjectType.rock2: prefab = Data.Rock2; break;
            case MapObjectType.rock3: prefab = Data.Rock3; break;
            case MapObjectType.rock4: prefab = Data.Rock4; break;
            case MapObjectType.rockHead1: prefab = Data.RockHead1; break;
            case MapObjectType.rockHead2: prefab = Data.RockHead2; break;
            case MapObjectType.wood: prefab = Data.Wood; break;
            case MapObjectType.bush3: prefab = Data.Bush3; break;
            case MapObjectType.ivyLeaf1: prefab = Data.IvyLeaf; break;
            case MapObjectType.ivyStain1: prefab = Data.IvyStain1; break;
            case MapObjectType.ivyStain2: prefab = Data.IvyStain2; break;
            case MapObjectType.ivyStain3: prefab = Data.IvyStain3; break;
            case MapObjectType.ivyStain4: prefab = Data.IvyStain4; break;
            case MapObjectType.spike: prefab = Data.Spike; break;
            case MapObjectType.speedBump: prefab = Data.SpeedBump; break;
            case MapObjectType.ropePodium: prefab = Data.RopePodium; break;
            case MapObjectType.gem_ice1: prefab = Data.GemIce1; break;
            case MapObjectType.gem_ice2: prefab = Data.GemIce2; break;
            case MapObjectType.gem_ice3: prefab = Data.GemIce3; break;
            case MapObjectType.hole_ice1: prefab = Data.HoleIce1; break;
            case MapObjectType.hole_ice2: prefab = Data.HoleIce2; break;
            case MapObjectType.hole_ice3: prefab = Data.HoleIce3; break;
            case MapObjectType.hole_ice4: prefab = Data.HoleIce4; break;
            case MapObjectType.littleTree_ice1: prefab = Data.LittleTreeIce1; break;
            case MapObjectType.littleTree_ice2: prefab = Data.LittleTreeIce2; break;
            case MapObjectType.littleTree_ice3: prefab = Data.LittleTreeIce3; break;
            case MapObjectType.littleTree_ice4: prefab = Data.LittleTreeIce4; break;
            case MapObjectType.rock_ice1: prefab = Data.RockIce1; break;
            case MapObjectType.rock_ice2: prefab = Data.RockIce2; break;
            case MapObjectType.rock_ice3: prefab = Data.RockIce3; break;
            case MapObjectType.rock_ice4: prefab = Data.RockIce4; break;
            case MapObjectType.statue_ice: prefab = Data.StatueIce; break;
            case MapObjectType.tree_ice1: prefab = Data.TreeIce1; break;
            case MapObjectType.tree_ice2: prefab = Data.TreeIce2; break;
            case MapObjectType.tree_ice3: prefab = Data.TreeIce3; break;
            case MapObjectType.wood_ice: prefab = Data.WoodIce; break;
            case MapObjectType.terra_ice1: prefab = Data.TerraIce1; break;
            case MapObjectType.terra_ice2: prefab = Data.TerraIce2; break;
            case MapObjectType.terra_ice3: prefab = Data.TerraIce3; break;
            case MapObjectType.terra_ice4: prefab = Data.TerraIce4; break;
            case MapObjectType.flowers_blue: prefab = Data.FlowersBlue; break;
            case MapObjectType.flowers_green: prefab = Data.FlowersGreen;    break;
            case MapObjectType.flowers_white: prefab = Data.FlowersWhite;    break;
            case MapObjectType.flowers_red: prefab = Data.FlowersRed; break;
            case MapObjectType.flowers_yellow: prefab = Data.FlowersYellow; break;
            case MapObjectType.flowers_yellow2: prefab = Data.FlowersYellow2; break;
            case MapObjectType.flowers_yellowAndWhite: prefab = Data.FlowersYellowAndWhite;break;
            case MapObjectType.ivy_1: prefab = Data.Ivy1;break;
            case MapObjectType.ivy_3: prefab = Data.Ivy3;break;
            case MapObjectType.woodBlock1: prefab = Data.WoodBlock1; break;
            case MapObjectType.woodBlock2: prefab = Data.WoodBlock2; break;
            case MapObjectType.woodBlock3: prefab = Data.WoodBlock3; break;
            case MapObjectType.firstPlace: prefab = Data.FirstPlace;break;
            case MapObjectType.secondPlace: prefab = Data.SecondPlace;break;
            case MapObjectType.thirdPlace: prefab = Data.ThirdPlace;break;
            case MapObjectType.desert_bush1: prefab = Data.DesertBush1;break;
            case MapObjectType.desert_hole1: prefab = Data.DesertHole1;break;
            case MapObjectType.desert_hole2: prefab = Data.DesertHole2;break;
            case MapObjectType.desert_hole3: prefab = Data.DesertHole3;break;
            case MapObjectType.desert_cactus1: prefab = Data.DesertCactus1;break;
            case MapObjectType.desert_cactus2: prefab = Data.DesertCactus2;break;
            case MapObjectType.desert_cactus3: prefab = Data.DesertCactus3;break;
            case MapObjectType.desert_cactus4: prefab = Data.DesertCactus4;break;
            case MapObjectType.desert_rock1: prefab = Data.DesertRock1;break;
            case MapObjectType.desert_rock2: prefab = Data.DesertRock2;break;
            case MapObjectType.desert_rock3: prefab = Data.DesertRock3;break;
            case MapObjectType.desert_rock4: prefab = Data.DesertRock4;break;
            case MapObjectType.desert_rock5: prefab = Data.DesertRock5;break;
            case MapObjectType.desert_rock6: prefab = Data.DesertRock6;break;
            case MapObjectType.desert_rocksand1: prefab = Data.DesertRockSand1;break;
            case MapObjectType.winter_spike: prefab = Data.WinterSpike;break;
            case MapObjectType.finish_temple_forest: prefab = Data.FinishTempleForest;break;
            case MapObjectType.finish_line_forest1: prefab = Data.FinishLineForest1;break;
            case MapObjectType.finish_line_forest2: prefab = Data.FinishLineForest2;break;
            case MapObjectType.start_totem_forest: prefab = Data.StartTotemForest;break;
            case MapObjectType.start_line_forest1: prefab = Data.StartLineForest1;break;
            case MapObjectType.start_line_forest2: prefab = Data.StartLineForest2;break;
            case MapObjectType.rock_head_front: prefab = Data.RockHeadFront;break;
            case MapObjectType.root: prefab = Data.RootObject;break;
            case MapObjectType.Ivy2BC1: prefab = Data.Ivy2BC1;break;
            case MapObjectType.Ivy2BC2: prefab = Data.Ivy2BC2;break;
            case MapObjectType.Ivy3BC1: prefab = Data.Ivy3BC1;break;
            case MapObjectType.Ivy3BC2: prefab = Data.Ivy3BC2;break;
            case MapObjectType.skull_rope1: prefab = Data.SkullRope1;break;
            case MapObjectType.skull_rope2: prefab = Data.SkullRope2;break;
            case MapObjectType.start_totem_winter: prefab = Data.StartTotemWinter;break;
            case MapObjectType.finish_temple_winter: prefab = Data.FinishTempleWinter;break;
            case MapObjectType.skull_rope_ice1: prefab = Data.SkullRopeIce1;break;
            case MapObjectType.skull_rope_ice2: prefab = Data.SkullRopeIce2;break;
            case MapObjectType.start_totem_desert: prefab = Data.StartTotemDesert;break;
            case MapObjectType.start_line_desert1: prefab = Data.StartLineDesert1;break;
            case MapObjectType.start_line_desert2: prefab = Data.StartLineDesert2;break;
            case MapObjectType.finish_temple_desert: prefab = Data.FinishTempleDesert;break;
            case MapObjectType.finish_line_desert1: prefab = Data.FinishLineDesert1;break;
            case MapObjectType.finish_line_desert2: prefab = Data.FinishLineDesert2;break;
            case MapObjectType.rope_skull_desert1: prefab = Data.RopeSkullDesert1;break;
            case MapObjectType.rope_skull_desert2: prefab = Data.RopeSkullDesert2;break;
            // Types without a case get no prefab, so GenerateMapObject returns null for them; a
            // MapObjectType can only be instantiated if it has a case here.
            default: prefab = null; break;
        }
        
        // Unity's overloaded equality also treats an unassigned or destroyed prefab reference as
        // null, so such a field yields null too.
        if (prefab != null)
            return Instantiate(prefab).GetComponent<MapObject>();
        else
            return null;
    }
}
