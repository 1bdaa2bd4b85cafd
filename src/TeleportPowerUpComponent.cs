/*
 * Accepts the teleport type but does nothing: ApplyPowerUpUsage is empty and powerUpType is never
 * set here.
 */
using UnityEngine;

public class TeleportPowerUpComponent : BasePowerUpComponent
{
    public override void ApplyPowerUpUsage(PowerUpType type,object[] extraInfo = null)
    {
    }
}
