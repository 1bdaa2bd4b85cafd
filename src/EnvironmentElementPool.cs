using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of inactive scenery pieces keyed by MapObjectType; pieces leave the list while in use and
/// come back through AddObjectToPool.
/// </summary>
public class EnvironmentElementPool : MonoBehaviour
{
    public BuilderData Data;

    private List<MapObject> _pool;

    /// <summary>
    /// Must run before AddObjectToPool or GetMapObject, which both use _pool and fail on null.
    /// Calling it again drops every pooled piece without destroying them.
    /// </summary>
    public void Init()
    {
        _pool = new List<MapObject>();
    }

    /// <summary>
    /// Deactivates the piece before storing it so pooled pieces stay hidden. Nothing stops the same
    /// piece being added twice, which would let two callers receive it.
    /// </summary>
    public void AddObjectToPool(MapObject mapObject)
    {
        mapObject.gameObject.SetActive(false);
        _pool.Add(mapObject);
    }

    /// <summary>
    /// Returns an active piece of the given type, reusing the first pooled match or creating a new
    /// one. The returned piece is no longer in the pool, so the caller owns it until it hands it
    /// back.
    /// </summary>
    public MapObject GetMapObject(MapObjectType type)
    {
        MapObject mapObject = null;
        // Linear scan, so a lookup costs up to the whole pool size; the break after Remove keeps
        // the loop from running on shifted indices.
        for (int i = 0; i < _pool.Count; i++)
        {
            // Every pooled piece needs non-null Data, or this comparison throws.
            if (_pool[i].Data.ObjectType == type)
            {
                mapObject = _pool[i];
                // Remove by value finds the first equal entry, which is index i because earlier
                // entries did not match.
                _pool.Remove(_pool[i]);
                break;
            }
        }

        // Pool has no piece of this type, so a fresh one is made. The add and immediate remove
        // leave the pool as it was; the net effect is just taking the new instance.
        if (mapObject == null)
        {
            // GenerateMapObject returns null for unmapped types or missing prefabs; that null is
            // added, taken back out, and then SetActive below throws.
            _pool.Add(GenerateMapObject(type));
            mapObject = _pool[_pool.Count - 1];
            _pool.Remove(_pool[_pool.Count - 1]);
        }

        // Activation happens only on the way out, matching the deactivation in AddObjectToPool.
        mapObject.gameObject.SetActive(true);
        return mapObject;
    }

    /// <summary>
    /// Maps each type to its prefab on Data and instantiates it. A new type needs a case here and a
    /// matching field, or it falls to default and yields null.
    /// </summary>
    private MapObject GenerateMapObject(MapObjectType type)
    {
        GameObject obj;
        switch (type)
        {
            case MapObjectType.tree: obj = Data.RunnerTree; break;
            case MapObjectType.statue: obj = Data.RunnerStatue; break;
            case MapObjectType.ropePipeEdge: obj = Data.RopePipeEdge; break;
            case MapObjectType.debugText: obj = Data.DebugText; break;
            case MapObjectType.podium: obj = Data.Podium; break;
            case MapObjectType.bigRock1: obj = Data.BigRock1; break;
            case MapObjectType.bigRock2: obj = Data.BigRock2; break;
            case MapObjectType.bush1: obj = Data.Bush1; break;
            case MapObjectType.bush2: obj = Data.Bush2; break;
            case MapObjectType.hole1: obj = Data.Hole1; break;
            case MapObjectType.hole2: obj = Data.Hole2; break;
            case MapObjectType.hole3: obj = Data.Hole3; break;
            case MapObjectType.littleTree1: obj = Data.LittleTree1; break;
            case MapObjectType.littleTree2: obj = Data.LittleTree2; break;
            case MapObjectType.littleTree3: obj = Data.LittleTree3; break;
            case MapObjectType.littleTree4: obj = Data.LittleTree4; break;
            case MapObjectType.littleTree5: obj = Data.LittleTree5; break;
            case MapObjectType.littleTree6: obj = Data.LittleTree6; break;
            case MapObjectType.rock1: obj = Data.Rock1; break;
            case MapObjectType.rock2: obj = Data.Rock2; break;
            case MapObjectType.rock3: obj = Data.Rock3; break;
            case MapObjectType.rock4: obj = Data.Rock4; break;
            case MapObjectType.rockHead1: obj = Data.RockHead1; break;
            case MapObjectType.rockHead2: obj = Data.RockHead2; break;
            case MapObjectType.wood: obj = Data.Wood; break;
            case MapObjectType.bush3: obj = Data.Bush3; break;
            case MapObjectType.ivyLeaf1: obj = Data.IvyLeaf; break;
            case MapObjectType.ivyStain1: obj = Data.IvyStain1; break;
            case MapObjectType.ivyStain2: obj = Data.IvyStain2; break;
            case MapObjectType.ivyStain3: obj = Data.IvyStain3; break;
            case MapObjectType.ivyStain4: obj = Data.IvyStain4; break;
            case MapObjectType.spike: obj = Data.Spike; break;
            case MapObjectType.speedBump: obj = Data.SpeedBump; break;
            case MapObjectType.ropePodium: obj = Data.RopePodium; break;
            case MapObjectType.gem_ice1: obj = Data.GemIce1; break;
            case MapObjectType.gem_ice2: obj = Data.GemIce2; break;
            case MapObjectType.gem_ice3: obj = Data.GemIce3; break;
            case MapObjectType.hole_ice1: obj = Data.HoleIce1; break;
            case MapObjectType.hole_ice2: obj = Data.HoleIce2; break;
            case MapObjectType.hole_ice3: obj = Data.HoleIce3; break;
            case MapObjectType.hole_ice4: obj = Data.HoleIce4; break;
            case MapObjectType.littleTree_ice1: obj = Data.LittleTreeIce1; break;
            case MapObjectType.littleTree_ice2: obj = Data.LittleTreeIce2; break;
            case MapObjectType.littleTree_ice3: obj = Data.LittleTreeIce3; break;
            case MapObjectType.littleTree_ice4: obj = Data.LittleTreeIce4; break;
            case MapObjectType.rock_ice1: obj = Data.RockIce1; break;
            case MapObjectType.rock_ice2: obj = Data.RockIce2; break;
            case MapObjectType.rock_ice3: obj = Data.RockIce3; break;
            case MapObjectType.rock_ice4: obj = Data.RockIce4; break;
            case MapObjectType.statue_ice: obj = Data.StatueIce; break;
            case MapObjectType.tree_ice1: obj = Data.TreeIce1; break;
            case MapObjectType.tree_ice2: obj = Data.TreeIce2; break;
            case MapObjectType.tree_ice3: obj = Data.TreeIce3; break;
            case MapObjectType.wood_ice: obj = Data.WoodIce; break;
            case MapObjectType.terra_ice1: obj = Data.TerraIce1; break;
            case MapObjectType.terra_ice2: obj = Data.TerraIce2; break;
            case MapObjectType.terra_ice3: obj = Data.TerraIce3; break;
            case MapObjectType.terra_ice4: obj = Data.TerraIce4; break;
            case MapObjectType.flowers_blue: obj = Data.FlowersBlue; break;
            case MapObjectType.flowers_green: obj = Data.FlowersGreen;    break;
            case MapObjectType.flowers_white: obj = Data.FlowersWhite;    break;
            case MapObjectType.flowers_red: obj = Data.FlowersRed; break;
            case MapObjectType.flowers_yellow: obj = Data.FlowersYellow; break;
            case MapObjectType.flowers_yellow2: obj = Data.FlowersYellow2; break;
            case MapObjectType.flowers_yellowAndWhite: obj = Data.FlowersYellowAndWhite;break;
            case MapObjectType.ivy_1: obj = Data.Ivy1;break;
            case MapObjectType.ivy_3: obj = Data.Ivy3;break;
            case MapObjectType.woodBlock1: obj = Data.WoodBlock1; break;
            case MapObjectType.woodBlock2: obj = Data.WoodBlock2; break;
            case MapObjectType.woodBlock3: obj = Data.WoodBlock3; break;
            case MapObjectType.firstPlace: obj = Data.FirstPlace;break;
            case MapObjectType.secondPlace: obj = Data.SecondPlace;break;
            case MapObjectType.thirdPlace: obj = Data.ThirdPlace;break;
            case MapObjectType.desert_bush1: obj = Data.DesertBush1;break;
            case MapObjectType.desert_hole1: obj = Data.DesertHole1;break;
            case MapObjectType.desert_hole2: obj = Data.DesertHole2;break;
            case MapObjectType.desert_hole3: obj = Data.DesertHole3;break;
            case MapObjectType.desert_cactus1: obj = Data.DesertCactus1;break;
            case MapObjectType.desert_cactus2: obj = Data.DesertCactus2;break;
            case MapObjectType.desert_cactus3: obj = Data.DesertCactus3;break;
            case MapObjectType.desert_cactus4: obj = Data.DesertCactus4;break;
            case MapObjectType.desert_rock1: obj = Data.DesertRock1;break;
            case MapObjectType.desert_rock2: obj = Data.DesertRock2;break;
            case MapObjectType.desert_rock3: obj = Data.DesertRock3;break;
            case MapObjectType.desert_rock4: obj = Data.DesertRock4;break;
            case MapObjectType.desert_rock5: obj = Data.DesertRock5;break;
            case MapObjectType.desert_rock6: obj = Data.DesertRock6;break;
            case MapObjectType.desert_rocksand1: obj = Data.DesertRockSand1;break;
            case MapObjectType.winter_spike: obj = Data.WinterSpike;break;
            case MapObjectType.finish_temple_forest: obj = Data.FinishTempleForest;break;
            case MapObjectType.finish_line_forest1: obj = Data.FinishLineForest1;break;
            case MapObjectType.finish_line_forest2: obj = Data.FinishLineForest2;break;
            case MapObjectType.start_totem_forest: obj = Data.StartTotemForest;break;
            case MapObjectType.start_line_forest1: obj = Data.StartLineForest1;break;
            case MapObjectType.start_line_forest2: obj = Data.StartLineForest2;break;
            case MapObjectType.rock_head_front: obj = Data.RockHeadFront;break;
            case MapObjectType.root: obj = Data.RootObject;break;
            case MapObjectType.Ivy2BC1: obj = Data.Ivy2BC1;break;
            case MapObjectType.Ivy2BC2: obj = Data.Ivy2BC2;break;
            case MapObjectType.Ivy3BC1: obj = Data.Ivy3BC1;break;
            case MapObjectType.Ivy3BC2: obj = Data.Ivy3BC2;break;
            case MapObjectType.skull_rope1: obj = Data.SkullRope1;break;
            case MapObjectType.skull_rope2: obj = Data.SkullRope2;break;
            case MapObjectType.start_totem_winter: obj = Data.StartTotemWinter;break;
            case MapObjectType.finish_temple_winter: obj = Data.FinishTempleWinter;break;
            case MapObjectType.skull_rope_ice1: obj = Data.SkullRopeIce1;break;
            case MapObjectType.skull_rope_ice2: obj = Data.SkullRopeIce2;break;
            case MapObjectType.start_totem_desert: obj = Data.StartTotemDesert;break;
            case MapObjectType.start_line_desert1: obj = Data.StartLineDesert1;break;
            case MapObjectType.start_line_desert2: obj = Data.StartLineDesert2;break;
            case MapObjectType.finish_temple_desert: obj = Data.FinishTempleDesert;break;
            case MapObjectType.finish_line_desert1: obj = Data.FinishLineDesert1;break;
            case MapObjectType.finish_line_desert2: obj = Data.FinishLineDesert2;break;
            case MapObjectType.rope_skull_desert1: obj = Data.RopeSkullDesert1;break;
            case MapObjectType.rope_skull_desert2: obj = Data.RopeSkullDesert2;break;
            default: obj = null; break;
        }
        
        // Returns null as well when the prefab lacks a MapObject component, since GetComponent
        // gives null then.
        if (obj != null)
            return Instantiate(obj).GetComponent<MapObject>();
        else
            return null;
    }
}
