/*
 * Shields the player for duration seconds, and a repeat use restarts the timer. Subclasses set
 * powerUpType and duration in Init.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShieldPowerUpComponent : BasePowerUpComponent
{
    public override void ApplyPowerUpUsage(PowerUpType type,object[] extraInfo = null)
    {
        if (powerUpType == type)
        {
            StartProtection();
        }
    }
    private void StartProtection()
    {
        // Stopping the running coroutine first makes a renewed shield last a full duration from
        // the latest use. Without it, the earlier coroutine would clear IsProtected early.
        StopCoroutine("ProtectPlayer");
        StartCoroutine("ProtectPlayer");
    }
    private IEnumerator ProtectPlayer()
    {
        playerReference.IsProtected = true;
        yield return new WaitForSeconds(duration);
        playerReference.IsProtected = false;
    }
}
