using UnityEngine;

/// <summary>
/// Run speeder that uses the shared 20-push loop with a force of (50, 0) per push.
/// </summary>
public class RunSpeederPowerUpComponent : SpeederPowerUpComponent
{
    public override void Init(BasePlayer player)
    {
        base.Init(player);
        powerUpType = PowerUpType.RunSpeeder;
        force = new Vector2(50,0);
    }
}
