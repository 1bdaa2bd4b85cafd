using UnityEngine;

/// <summary>
/// Groups an engine's speed range and peak torque as three floats.
/// </summary>
[System.Serializable]
public struct Engine
{
    public float MinEngineSpeed;
    public float MaxEngineSpeed;
    public float MaxEngineTorque;
}
