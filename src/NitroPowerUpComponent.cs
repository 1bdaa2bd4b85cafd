/*
 * On CarNitro, gives the vehicle a one-off impulse and a nitro visual. Init does not call
 * base.Init or set powerUpType. ApplyPowerUpUsage checks CarNitro directly and uses its own cached
 * vehicle reference.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NitroPowerUpComponent : BasePowerUpComponent
{
    VehiclePlayer vehiclePlayer;
    private float nitroPower = 2000f;

    public override void Init(BasePlayer player)
    {
        vehiclePlayer = player as VehiclePlayer;
    }

    public override void ApplyPowerUpUsage(PowerUpType type,object[] extraInfo = null)
    {
        if (type == PowerUpType.CarNitro)
        {
           StartCoroutine("ApplyEffect");
        }
    }

    private IEnumerator ApplyEffect()
    {
       // The force is (500, 300) × mass; for example, mass 2 gives (1000, 600). The half-second
       // wait afterwards gates nothing.
       vehiclePlayer.ObjectRigidbody.AddForce(new Vector2(500,300)* vehiclePlayer.GetMass());
       vehiclePlayer.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.nitro));
       yield return new WaitForSeconds(.5f);
    }
}
