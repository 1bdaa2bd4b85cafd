/*
 * Rope speeder that uses the shared 20-push loop with a force of (50, 0) per push.
 */
using UnityEngine;

public class RopeSpeederPowerUpComponent : SpeederPowerUpComponent
{
    public override void Init(BasePlayer player)
    {
        base.Init(player);
        powerUpType = PowerUpType.RopeSpeeder;
        force = new Vector2(50,0);
    }
}
