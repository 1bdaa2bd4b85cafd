/*
 * Base for power-up effect components on a player: Init stores the owning player, and subclasses
 * supply the type, duration and usage behavior.
 */
using UnityEngine;

public class BasePowerUpComponent : MonoBehaviour
{
    protected PowerUpType powerUpType;
    protected BasePlayer playerReference;

    protected float duration;

    public virtual void Init(BasePlayer player)
    {
        playerReference = player;
    }

    public virtual void ApplyPowerUpUsage(PowerUpType type, object[] extraInfo = null)
    {

    }
}
