/*
 * Strikes a run player with lightning unless the player is shielded, has reborn protection or has
 * reached the end point. The strike shows orb and shocked visuals and grants reborn protection. It
 * marks the player not alive, stops abilities, zeroes velocity, takes the body out of physics
 * simulation and plays the death sound. After the effect time, a reborn visual is sent.
 */
using UnityEngine;
using System.Collections;
using FunRaceSounds;

public class RunLightningPowerUpComponent : BasePowerUpComponent
{
    public override void Init(BasePlayer player)
    {
        base.Init(player);
        powerUpType = PowerUpType.RunLightning;
    }
    
    public override void ApplyPowerUpUsage(PowerUpType type,object[] extraInfo = null)
    {
        if (powerUpType == type)
        {
            BeStruckByLighting();
        }
    }
    
    public void BeStruckByLighting()
    {
        if (!playerReference.IsProtected && !playerReference.GetHasRebornProtection() && !playerReference.IsReachedEndPoint)
        {
            // The effect time is read afresh on each strike.
            StartCoroutine(ExecuteLightning(BasePowerupManager.Instance.GetPowerUpEffectTime(PowerUpType.RunLightning)));
        }
    }

    private IEnumerator ExecuteLightning(float lightningTime)
    {
        playerReference.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.lightningOrb,true,1f));
        
        // Set at the start, so a second strike during the effect fails the reborn-protection
        // check.
        playerReference.SetHasRebornProtection(true);
        playerReference.ChangeIsAlive(false);
        playerReference.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.shocked));
        playerReference.StopPlayerAbilities(lightningTime);
        playerReference.ManipulateVelocity(0.0f);
        // With simulated off, the body takes no part in physics at all; this coroutine does not
        // turn it back on.
        playerReference.ObjectRigidbody.simulated = false;
        AudioController.Instance.PlaySound(SoundTypes.death,playerReference.objectTransform.position);

        yield return new WaitForSeconds(lightningTime);
        playerReference.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.reborn,1f));
    }
}
