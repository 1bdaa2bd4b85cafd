using UnityEngine;

/// <summary>
/// Binds the shared shield behaviour to the run shield type and to its protection duration, which
/// is read once at Init.
/// </summary>
public class RunShieldPowerUpComponent : ShieldPowerUpComponent
{
    public override void Init(BasePlayer player)
    {
        base.Init(player);
        powerUpType = PowerUpType.RunShield;
        duration = BasePowerupManager.Instance.GetPowerUpEffectTime(PowerUpType.RunShield);
    }
}
