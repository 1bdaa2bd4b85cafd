/*
 * Maps RopeFreeze to a new instance of the RunSnowClouds prefab and RopePropeller to a new
 * propeller instance; other types are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

public class RopeEnvironmentEffectManager : EnvironmentEffectManager
{
    public override void SetupEnvironmentEffectDictionary()
    {
        EnvironmentEffectDictionary = new Dictionary<PowerUpType, EnvironmentEffect>()
        {
            {PowerUpType.RopeFreeze, Instantiate(Data.RunSnowCloudsEnvironmentEffect).GetComponent<EnvironmentEffect>()},
            {PowerUpType.RopePropeller, Instantiate(Data.PropellerEnvironmentEffect).GetComponent<EnvironmentEffect>()}
        };
    }
}
