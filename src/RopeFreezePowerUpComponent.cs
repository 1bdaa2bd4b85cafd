/*
 * Rope variant of freeze. It stores the player as a RopePlayer and, on freeze, cuts the rope and
 * halves velocity instead of scaling it by 0.3. Unlike the base ApplyFreeze, it does not stop
 * abilities.
 */
using UnityEngine;

public class RopeFreezePowerUpComponent : FreezePowerUpComponent
{
    private RopePlayer ropePlayer;
    
    public override void Init(BasePlayer player)
    {
        base.Init(player);
        powerUpType = PowerUpType.RopeFreeze;
        // Must come after powerUpType is set, because the effect time is looked up by it.
        effectTime = BasePowerupManager.Instance.GetPowerUpEffectTime(powerUpType);
        ropePlayer = player as RopePlayer;
    }

    public override void ApplyFreeze()
    {
        playerReference.SetHasRebornProtection(true);
        playerReference.ChangeIsAlive(false);
        playerReference.IsFreezed = true;
        ropePlayer.ManipulateVelocity(0.5f);
        ropePlayer.swingAbility.CutTheRope();
    }
}
