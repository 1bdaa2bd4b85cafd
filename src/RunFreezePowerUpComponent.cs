/*
 * Run freeze that uses the base ApplyFreeze, with the effect time looked up after powerUpType is
 * set.
 */
using UnityEngine;

public class RunFreezePowerUpComponent : FreezePowerUpComponent
{
    public override void Init(BasePlayer player)
    {
        base.Init(player);
        powerUpType = PowerUpType.RunFreeze;
        effectTime = BasePowerupManager.Instance.GetPowerUpEffectTime(powerUpType);
    }
}
