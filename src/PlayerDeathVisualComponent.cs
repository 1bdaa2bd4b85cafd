using System.Collections;
using FunRaceSounds;
using UnityEngine;

/// <summary>
/// Handles the death type: freezes, tints and silences the player, then asks for revival once the
/// run-mine effect time has passed.
/// </summary>
public class PlayerDeathVisualComponent : PlayerVisualComponent
{

    public override void Init(BasePlayer player)
    {
        base.Init(player);
        _visualEffectType = VisualEffectType.death;
    }

    public override void ApplyChanges(VisualComponentArgs componentArgs)
    {
        if (_visualEffectType == componentArgs.type)
            Death();
    }

    private void Death()
    {
        // A protected player, including one still under revival protection, ignores the death
        // request.
        if (!playerReference.IsProtected)
        {
            var time = BasePowerupManager.Instance.GetPowerUpEffectTime(PowerUpType.RunMine);
            StartCoroutine(ExecuteDeath(time));
        }
    }

    IEnumerator ExecuteDeath(float deathTime)
    {
        WaitForSeconds waitTime = new WaitForSeconds(deathTime);

        // Revival protection is set before the wait, so a second death during this one or the
        // revival flash is ignored.
        playerReference.SetHasRebornProtection(true);
        playerReference.ChangeIsAlive(false);
        ChangeCharacterColor(Color.red);
        ApplyDeathRules();
        playerReference.StopPlayerAbilities(deathTime);

        FunRaceSounds.AudioController.Instance.PlaySound(SoundTypes.death,
            playerReference.objectTransform.position);

        yield return waitTime;

        // Passing 1f gives the revival flash 10 cyan-white cycles of 0.1 s per colour.
        playerReference.visualComponentController.SendVisualChanges(
            new VisualComponentArgs(VisualEffectType.reborn, new object[] { 1f }));
    }

    /// <summary>
    /// The base freezes physics; vehicles override this.
    /// </summary>
    public virtual void ApplyDeathRules()
    {
        playerReference.ObjectRigidbody.simulated = false;
    }

    public virtual void ChangeCharacterColor(Color color)
    {
        playerReference.AnimController.ChangeSkinColor(color);
        RulerManager.Instance.ChangeCharacterColor(playerReference.playerID, color);
    }
}
