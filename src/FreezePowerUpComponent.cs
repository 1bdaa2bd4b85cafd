/*
 * Freezes the player for effectTime seconds, then releases it. Freeze skips protected players.
 * Otherwise ExecuteFreeze calls the overridable ApplyFreeze, plays a sound, waits and calls
 * Unfreeze. This class sets neither powerUpType nor effectTime, so subclasses must set both in
 * Init.
 */
using System.Collections;
using FunRaceSounds;
using UnityEngine;

public class FreezePowerUpComponent : BasePowerUpComponent
{
    /// <summary>
    /// Stays 0 unless a subclass assigns it; at 0 the freeze would end after about one frame.
    /// </summary>
    protected float effectTime;

    public override void Init(BasePlayer player)
    {
        base.Init(player);
    }

    public override void ApplyPowerUpUsage(PowerUpType type,object[] extraInfo = null)
    {
        if (powerUpType == type)
        {
            Freeze();
        }
    }

    public void Freeze()
    {
        if (playerReference.IsProtected) return;
        
        StartCoroutine(ExecuteFreeze());
    }

    private IEnumerator ExecuteFreeze()
    {
        // effectTime is read when the coroutine starts, so a later change does not alter a freeze
        // already running.
        WaitForSeconds wait = new WaitForSeconds(effectTime);

        ApplyFreeze();
        AudioController.Instance.PlaySound(SoundTypes.freezingActivate,playerReference.objectTransform.position);
        yield return wait;
        
        Unfreeze();
        
    }

    public void Unfreeze()
    {
        // Public, so a freeze can be ended early, but the running coroutine will still call this
        // again when its wait ends.
        playerReference.IsFreezed = false;
        AudioController.Instance.PlaySound(SoundTypes.freezingActivate,playerReference.objectTransform.position);
        playerReference.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.reborn, 1f));
    }

    public virtual void ApplyFreeze()
    {
        
        // The player gets reborn protection first, then is marked not alive and frozen. Its
        // velocity is scaled by 0.3 and its abilities are stopped for effectTime.
        playerReference.SetHasRebornProtection(true);
        playerReference.ChangeIsAlive(false);
        playerReference.IsFreezed = true;
        playerReference.ManipulateVelocity(0.3f);
        playerReference.StopPlayerAbilities(effectTime);
        
        
    }
}
