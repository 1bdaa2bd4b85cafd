/*
 * Jetpack boost for a run player. Visual and sound play only if the player is alive, but the force
 * and the jetpack motion state are always applied. AddRocketForceToThePlayer is virtual so that
 * variants can replace the whole effect.
 */
using UnityEngine;
using FunRaceSounds;

public class RocketPowerUpComponent : BasePowerUpComponent
{
    public override void Init(BasePlayer player)
    {
        base.Init(player);
        powerUpType = PowerUpType.RunRocket;
    }
    
    public override void ApplyPowerUpUsage(PowerUpType type,object[] extraInfo = null)
    {
        if (powerUpType == type)
        {
            AddRocketForceToThePlayer();
        }
    }
    
    public virtual void AddRocketForceToThePlayer()
    {
        
        // Only the effects are gated: the push of (1200, 300) and the state change still happen
        // for a player that is not alive.
        if (playerReference.GetIsAlive())
        {
            playerReference.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.rocket,true,1f));
            AudioController.Instance.PlaySound(SoundTypes.jetpack,playerReference.objectTransform.position);
        }
        playerReference.ObjectRigidbody.AddForce(new Vector2(1200f,300f));
        playerReference.ChangeCharacterMotionState(SpineAnimationTypes.jetpack);
    }
}
