/*
 * Applies a magnet push to the affected player, based on the player who used the power-up.
 * extraInfo[0] carries that user's ID. ExecuteMagnetPower looks the user up and pushes the
 * affected player along its right axis with force 600. If the user's Rank is higher, the push is
 * backward with force 300, and the player's velocity is zeroed and its abilities stopped. During
 * the effect time the collider uses the magnet physics material; afterwards the run material and
 * an animation state are restored.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MagnetPowerUpComponent : BasePowerUpComponent
{
    public override void Init(BasePlayer player)
    {
        base.Init(player);
        powerUpType = PowerUpType.RunMagnet;
    }


    public override void ApplyPowerUpUsage(PowerUpType type,object[] extraInfo = null)
    {
        if (powerUpType == type)
        {
            // extraInfo must be non-null, with the user's ID convertible to int in its first slot.
            int powerUpUser = Convert.ToInt32(extraInfo[0]);
            AddMagnetForce(powerUpUser);
        }
    }
    public void AddMagnetForce(int powerUpUserId)
    {
        // Players with a shield or with reborn protection are skipped.
        if (playerReference.IsProtected ||  playerReference.GetHasRebornProtection()) return;
        
        StartCoroutine("ExecuteMagnetPower",powerUpUserId);
    }
    public IEnumerator ExecuteMagnetPower(int powerUpUserId)
    {
        Player powerUpUser = FunRaceGameController.Instance.GetPlayerWithID(powerUpUserId) as Player;
        float magnetTime = BasePowerupManager.Instance.GetPowerUpEffectTime(PowerUpType.RunMagnet);
        float force = 600f;
        int direction = 1;
        Vector2 tempVelocity = playerReference.ObjectRigidbody.velocity;

        // When the user's Rank is numerically higher, for example 3 against 1, the push reverses
        // to direction -1 with force 300 instead of 600.
        if (powerUpUser.Rank > playerReference.Rank)
        {
            force = 300f;
            playerReference.StopPlayerAbilities(magnetTime);
            playerReference.ManipulateVelocity(0.0f);
            direction = -1;
        }
        
        playerReference.ObjectRigidbody.AddForce(playerReference.objectTransform.right * direction * force );
        playerReference.ChangeColliderSharedMaterial(BasePowerupManager.Instance.GetPhysicsMaterial(EPhysicsMaterial.magnet));
        
        yield return new WaitForSeconds(magnetTime);

        playerReference.ChangeColliderSharedMaterial( BasePowerupManager.Instance.GetPhysicsMaterial(EPhysicsMaterial.run));
        
        // The animation is chosen by whether the player is grounded at the moment the effect ends.
        if (playerReference.OnGround)
        {
            playerReference.AnimController.ChangeAnimationState(SpineAnimationTypes.run);
        }
        else
        {
            playerReference.AnimController.ChangeAnimationState(SpineAnimationTypes.airFall);
        }
    }
}
