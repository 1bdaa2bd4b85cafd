using UnityEngine;

/// <summary>
/// These are per-vehicle tuning values, read once when MiniCarController wakes. Later edits are not
/// picked up, except for elements of the shared GearRatioDataArray.
/// </summary>
public class VehicleModel : MonoBehaviour
{
    [Header("Vehicle Data")] 
    public float IdleRPMData;
    public float RedlineRPMData;
    public float EngineTorqueData;
    public float EngineBrakingTorqueAtWheelsData;
    public float RearWheelBrakingTorqueData;
    public float FrontWheelBrakingTorqueData;
    public float DownshiftRPMData;
    public float UpshiftRPMData;
    public float RotateCarTorqueData;
    public float EngineTorquePenaltyFactorData;
    public float SpeedOfMaxEngineTorquePenaltyData;

    public float DifferentialRatioData;
    public float GripData;
    public float SuspensionData;
    public float MassData;

    public float rearWheelRadiusData;
    public float frontWheelRadiusData;
    public float[] GearRatioDataArray;
}
