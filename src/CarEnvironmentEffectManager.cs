/*
 * Maps the CarFreeze power-up to a new instance of the car snow-cloud prefab, so only that type
 * plays under this manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarEnvironmentEffectManager : EnvironmentEffectManager
{
    public override void SetupEnvironmentEffectDictionary()
    {
        EnvironmentEffectDictionary = new Dictionary<PowerUpType, EnvironmentEffect>()
        {
            {PowerUpType.CarFreeze, Instantiate(Data.CarSnowCloudsEnvironmentEffect).GetComponent<EnvironmentEffect>()}
        };
    }
}
