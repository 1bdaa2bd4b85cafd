/*
 * Car variant of the freeze effect: Init reads the CarFreeze effect time from the power-up
 * manager, and ApplyFreeze marks the player as protected, not alive and frozen, stops its
 * abilities for that time and passes 0.66 to ManipulateVelocity.
 */
using UnityEngine;

public class CarFreezePowerUpComponent : FreezePowerUpComponent
{
    public override void Init(BasePlayer player)
    {
        base.Init(player);
        powerUpType = PowerUpType.CarFreeze;
        effectTime = BasePowerupManager.Instance.GetPowerUpEffectTime(powerUpType);
    }
    public override void ApplyFreeze()
    {
        playerReference.SetHasRebornProtection(true);
        playerReference.ChangeIsAlive(false);
        playerReference.IsFreezed = true;
        playerReference.StopPlayerAbilities(effectTime);
        playerReference.ManipulateVelocity(0.66f);
    }
}
