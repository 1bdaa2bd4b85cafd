/*
 * Speeds up the player by applying force 20 times in one call. The ghost visual and sound play
 * only if the player is alive; subclasses supply powerUpType and force.
 */
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class SpeederPowerUpComponent : BasePowerUpComponent
{
    protected Vector2 force;
    
    public override void ApplyPowerUpUsage(PowerUpType type,object[] extraInfo = null)
    {
        if (powerUpType == type)
        {
            int loopCount = 20;
            if (playerReference.GetIsAlive())
            {
                playerReference.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.ghostEffect,true,1f));
                FunRaceSounds.AudioController.Instance.PlaySound(FunRaceSounds.SoundTypes.speeder,playerReference.objectTransform.position);
            }
            // All 20 calls happen within one frame, so the forces add up; for example, (50, 0)
            // totals (1000, 0). A player that is not alive has its velocity zeroed instead.
            for (int i = 0; i < loopCount; i++)
            {
                if (playerReference.GetIsAlive())
                {
                    playerReference.ObjectRigidbody.AddForce(force);
                }
                else
                {
                    playerReference.ObjectRigidbody.velocity = Vector3.zero;
                }
            }
        }
    }
    
}
