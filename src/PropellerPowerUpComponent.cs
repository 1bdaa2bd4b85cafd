/*
 * Knocks a rope player back for the configured time. Protected players are skipped. Otherwise the
 * player is marked not alive, its abilities are stopped, its velocity is zeroed, it is pushed
 * backward, and its collider gets the magnet material. After the wait, the run material and a
 * reborn visual are applied.
 */
using System.Collections;
using FunRaceSounds;

public class PropellerPowerUpComponent : BasePowerUpComponent
{
    public override void Init(BasePlayer player)
    {
        base.Init(player);
        powerUpType = PowerUpType.RopePropeller;
    }

    public override void ApplyPowerUpUsage(PowerUpType type,object[] extraInfo = null)
    {
        if (powerUpType == type)
        {
            AddPropForce();
        }
    }
    public void AddPropForce()
    {
        if (playerReference.IsProtected) return;
        
        // The effect time is read afresh on each use and passed to the coroutine.
        StartCoroutine(ExecutePropellerPower(BasePowerupManager.Instance.GetPowerUpEffectTime(PowerUpType.RopePropeller)));
    }

    public IEnumerator ExecutePropellerPower(float propTime)
    {
      
        playerReference.ChangeIsAlive(false);
        var tempVelocity= playerReference.ObjectRigidbody.velocity;
        playerReference.StopPlayerAbilities(propTime);
        playerReference.ManipulateVelocity(0.0f);
        // A negative multiple of the right axis pushes the player backward relative to its facing,
        // with force 300.
        playerReference.ObjectRigidbody.AddForce(playerReference.objectTransform.right * -300);
        playerReference.ChangeColliderSharedMaterial(BasePowerupManager.Instance.GetPhysicsMaterial(EPhysicsMaterial.magnet));
        AudioController.Instance.PlaySound(SoundTypes.propeller,playerReference.objectTransform.position);
        
        yield return new UnityEngine.WaitForSeconds(propTime);

        // This coroutine does not set the alive flag back itself.
        playerReference.ChangeColliderSharedMaterial(BasePowerupManager.Instance.GetPhysicsMaterial(EPhysicsMaterial.run));
        playerReference.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.reborn, 1f));
    }
}
