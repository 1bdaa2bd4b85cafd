/*
 * Gives a vehicle one horizontal push scaled by its mass, in place of the base speeder's 20
 * repeated pushes.
 */
using UnityEngine;

public class CarSpeederPowerUpComponent : SpeederPowerUpComponent
{
    private float nitro = 150f;
    public override void Init(BasePlayer player)
    {
        base.Init(player);
        powerUpType = PowerUpType.CarSpeeder;
        force = CalculateForce();
    }

    /// <summary>
    /// The force is nitro times rigidbody mass; for example, 150 × mass 2 gives (300, 0). It is
    /// computed once in Init, so later mass changes are not reflected.
    /// </summary>
    private Vector2 CalculateForce()
    {
        return new Vector2(nitro * playerReference.ObjectRigidbody.mass,0);
    }

    public override void ApplyPowerUpUsage(PowerUpType type,object[] extraInfo = null)
    {
        // A player that is not alive gets no visual, no sound and no force.
        if (powerUpType == type)
        {
            if (playerReference.GetIsAlive())
            {
                playerReference.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.ghostEffect));
                FunRaceSounds.AudioController.Instance.PlaySound(FunRaceSounds.SoundTypes.speeder,playerReference.objectTransform.position);
                playerReference.ObjectRigidbody.AddForce(force);
            }
        }
    }
}
