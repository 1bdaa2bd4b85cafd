/*
 * Binds the shared shield behaviour to the rope shield type and to its protection duration, which
 * is read once at Init.
 */
using UnityEngine;

public class RopeShieldPowerUpComponent : ShieldPowerUpComponent
{
    public override void Init(BasePlayer player)
    {
        base.Init(player);
        powerUpType = PowerUpType.RopeShield;
        duration = BasePowerupManager.Instance.GetPowerUpEffectTime(PowerUpType.RopeShield);
    }
}
