/*
 * Holds Inspector-assigned prefab references for level building in one asset: terrain pieces,
 * objects for the runner, rope and vehicle modes, obstacles and scenery for the forest, winter and
 * desert themes, podium and place objects, start and finish backgrounds, and a node prefab with an
 * edge object. It has no logic of its own. Other code reads these fields directly, so each field
 * holds only what was dragged into it on the asset. Fields left unassigned stay null, and nothing
 * here checks them.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The attribute adds a Builder Data entry under a Data submenu of the Create menu. Several such
/// assets can exist, each with its own set of references, and which one a builder reads depends on
/// where that asset is assigned.
/// </summary>
[CreateAssetMenu(menuName = "Data/Builder Data")]
public class BuilderData : ScriptableObject
{

    /// <summary>
    /// Ground and ceiling prefabs
    /// </summary>
    public GameObject IceTerrainPrefab,
   PipeTerrainPrefab,
   MossyTerrainPrefab,
   PipeMidMaterialTerrainPrefab,
   PipeGroundMaterialTerrainPrefab,
   DesertTerrainPrefab,
   RopeIceCeilingTerrainPrefab,
   RopeIceMidTerrainPrefab,
   RopeIceGroundTerrainPrefab,
   RopeDesertCeilingTerrainPrefab,
   RopeDesertMidTerrainPrefab,
   RopeDesertGroundTerrainPrefab,

   /// <summary>
   /// Runner mode objects
   /// </summary>
   RunnerAccelerator,
   RunnerPaddle,
   RunnerPowerBox,
   RunnerTree,
   RunnerStatue,


   /// <summary>
   /// Rope mode objects
   /// </summary>
   RopeAccelerator,
   RopePaddle,
   RopeDeadPool,
   RopePipeEdge,


   /// <summary>
   /// Vehicle mode objects
   /// </summary>
   VehicleBridge,
   VehiclePowerupBox,
   VehicleRamp,
   VehicleAccelerator,

   /// <summary>
   /// Other objects
   /// </summary>
   DebugText,
   Podium,
   StartPointPrefab,
   EndPointPrefab;


    /// <summary>
    /// Header only draws a label in the Inspector above the next field. It does not group fields or
    /// change how they are saved, and every following field stays under this label until the next
    /// Header.
    /// </summary>
    [Header("Forest Theme Obstacles")]
    public GameObject BigRock1;
    public GameObject BigRock2;
    public GameObject Bush1;
    public GameObject Bush2;
    public GameObject Bush3;
    public GameObject Hole1;
    public GameObject Hole2;
    public GameObject Hole3;
    public GameObject LittleTree1;
    public GameObject LittleTree2;
    public GameObject LittleTree3;
    public GameObject LittleTree4;
    public GameObject LittleTree5;
    public GameObject LittleTree6;
    public GameObject Rock1;
    public GameObject Rock2;
    public GameObject Rock3;
    public GameObject Rock4;
    public GameObject RockHead1;
    public GameObject RockHead2;
    public GameObject Wood;
    public GameObject IvyLeaf;
    public GameObject IvyStain1;
    public GameObject IvyStain2;
    public GameObject IvyStain3;
    public GameObject IvyStain4;
    public GameObject Ivy1;
    public GameObject Ivy3;
    public GameObject Spike;
    public GameObject WinterSpike;
    public GameObject CheckPoint;
    public GameObject SpeedBump;
    public GameObject RopePodium;

    /// <summary>
    /// Unity saves these values by field name. Renaming a field drops the reference already stored
    /// in existing assets unless a FormerlySerializedAs attribute keeps the old name.
    /// </summary>
    [Header("Winter Theme Obstacles")]
    public GameObject GemIce1;
    public GameObject GemIce2;
    public GameObject GemIce3;
    public GameObject HoleIce1;
    public GameObject HoleIce2;
    public GameObject HoleIce3;
    public GameObject HoleIce4;
    public GameObject LittleTreeIce1;
    public GameObject LittleTreeIce2;
    public GameObject LittleTreeIce3;
    public GameObject LittleTreeIce4;
    public GameObject RockIce1;
    public GameObject RockIce2;
    public GameObject RockIce3;
    public GameObject RockIce4;
    public GameObject StatueIce;
    public GameObject TreeIce1;
    public GameObject TreeIce2;
    public GameObject TreeIce3;
    public GameObject WoodIce;
    public GameObject TerraIce1;
    public GameObject TerraIce2;
    public GameObject TerraIce3;
    public GameObject TerraIce4;


    [Header("Scenary")]
    public GameObject FlowersBlue;
    public GameObject FlowersGreen;
    public GameObject FlowersRed;
    public GameObject FlowersWhite;
    public GameObject FlowersYellow;
    public GameObject FlowersYellow2;
    public GameObject FlowersYellowAndWhite;
    public GameObject WoodBlock1;
    public GameObject WoodBlock2;
    public GameObject WoodBlock3;

    [Header("Finish Scene")]
    public GameObject FirstPlace;
    public GameObject SecondPlace;
    public GameObject ThirdPlace;

    [Header("Desert Theme Obstacles")]
    public GameObject DesertBush1;

    public GameObject DesertHole1;
    public GameObject DesertHole2;
    public GameObject DesertHole3;
    public GameObject DesertCactus1;
    public GameObject DesertCactus2;
    public GameObject DesertCactus3;
    public GameObject DesertCactus4;
    public GameObject DesertRock1;
    public GameObject DesertRock2;
    public GameObject DesertRock3;
    public GameObject DesertRock4;
    public GameObject DesertRock5;
    public GameObject DesertRock6;
    public GameObject DesertRockSand1;

    [Header("Backgrounds")]
    public GameObject FinishTempleForest;
    public GameObject FinishLineForest1;
    public GameObject FinishLineForest2;
    public GameObject StartTotemForest;
    public GameObject StartLineForest1;
    public GameObject StartLineForest2;
    public GameObject RockHeadFront;
    public GameObject RootObject;
    public GameObject Ivy2BC1;
    public GameObject Ivy2BC2;
    public GameObject Ivy3BC1;
    public GameObject Ivy3BC2;

    /// <summary>
    /// No Header comes before these fields. In the Inspector they, and every field down to
    /// EdgeObject, appear under the Backgrounds label.
    /// </summary>
    public GameObject SkullRope1;
    public GameObject SkullRope2;
    public GameObject SkullRopeIce1;
    public GameObject SkullRopeIce2;

    public GameObject StartTotemWinter;
    public GameObject FinishTempleWinter;
    public GameObject StartTotemDesert;
    public GameObject StartLineDesert1;
    public GameObject StartLineDesert2;



    public GameObject FinishTempleDesert;
    public GameObject FinishLineDesert1;
    public GameObject FinishLineDesert2;

    public GameObject RopeSkullDesert1;
    public GameObject RopeSkullDesert2;


    /// <summary>
    /// NodePrefab is a plain GameObject, but EdgeObject is typed as the Edge component. The
    /// Inspector only accepts an object that carries an Edge, and code reading it gets that
    /// component without a GetComponent call.
    /// </summary>
    public GameObject NodePrefab;
    public Edge EdgeObject;

}
