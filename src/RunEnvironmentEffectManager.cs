/*
 * Builds three effects: RunFreeze gets snow clouds, RunLightning thunder clouds and RunMagnet the
 * magnet, each a separate new instance that the base Init then initialises.
 */
using System.Collections.Generic;
using UnityEngine;

public class RunEnvironmentEffectManager : EnvironmentEffectManager
{
    public override void SetupEnvironmentEffectDictionary()
    {
        EnvironmentEffectDictionary = new Dictionary<PowerUpType, EnvironmentEffect>()
        {
            {PowerUpType.RunFreeze, Instantiate(Data.RunSnowCloudsEnvironmentEffect).GetComponent<EnvironmentEffect>()},
            {PowerUpType.RunLightning, Instantiate(Data.ThunderCloudsEnvironmentEffect).GetComponent<EnvironmentEffect>()},
            {PowerUpType.RunMagnet, Instantiate(Data.MagnetEnvironmentEffect).GetComponent<EnvironmentEffect>()}
        };
    }
}
