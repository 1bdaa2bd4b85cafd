/*
 * Binds the shared shield behaviour to the car shield type and to its protection duration, which
 * is read once at Init.
 */
using UnityEngine;

public class CarShieldPowerUpComponent : ShieldPowerUpComponent
{
    public override void Init(BasePlayer player)
    {
        base.Init(player);
        powerUpType = PowerUpType.CarShield;
        duration = BasePowerupManager.Instance.GetPowerUpEffectTime(PowerUpType.CarShield);
    }
}
