using UnityEngine;

public class VehiclePlayerDeathComponent : PlayerDeathVisualComponent
{
    public override void ApplyDeathRules()
    {
        // Physics stays on; the vehicle is halted by zeroing its velocity.
        playerReference.ManipulateVelocity(0);
        // Abilities stop for the car-missile time as well as the death time.
        playerReference.StopPlayerAbilities(BasePowerupManager.Instance.GetPowerUpEffectTime(PowerUpType.CarMissile));
    }

    public override void ChangeCharacterColor(Color color)
    {
        // Only the ruler marker is tinted.
        RulerManager.Instance.ChangeCharacterColor(playerReference.playerID, color);
    }
}
