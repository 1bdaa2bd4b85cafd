/*
 * Enlarges a rope player for the configured duration. Each use restarts MagnificatePlayer, which
 * grants reborn protection and calls IncreaseSize. IncreaseSize tweens the skeleton to the default
 * scale plus 0.4, doubles the collider, sets mass 2, lifts the player 2 units if grounded, and
 * starts a series of braking pushes. After the duration, DefaultSize reverses these changes and
 * reborn protection is cleared.
 */
using System.Collections;
using DG.Tweening;
using FunRaceSounds;
using UnityEngine;

public class RopeIncreaseSizePowerUpComponent : BasePowerUpComponent
{
    /// <summary>
    /// The skeleton's x scale captured at Init; all three axes are tweened to this value and back.
    /// </summary>
    private float _defaultScale;
    private float _targetMaximumScale;
    private const float INCREASE_SIZE_SLOW_DOWN = 0.8f;

    public override void Init(BasePlayer player)
    {
        base.Init(player);
        powerUpType = PowerUpType.RopeIncreaseSize;
        duration = BasePowerupManager.Instance.GetPowerUpEffectTime(PowerUpType.RopeIncreaseSize);
        _defaultScale = playerReference.AnimController.skeletonAnimation.transform.localScale.x;
        // For example, a default of 1 gives a target of 1.4.
        _targetMaximumScale = _defaultScale + 0.4f;
    }

    public override void ApplyPowerUpUsage(PowerUpType type,object[] extraInfo = null)
    {
        if (powerUpType == type)
        {
            // Stopping first makes a repeat use restart the timer from zero instead of running two
            // timers, although IncreaseSize runs again.
            StopCoroutine("MagnificatePlayer");
            StartCoroutine("MagnificatePlayer");
        }
    }
    
    private IEnumerator MagnificatePlayer()
    {
        playerReference.SetHasRebornProtection(true);
        IncreaseSize();
        
        yield return new WaitForSeconds(duration);
        
        DefaultSize();
        
        // Cleared unconditionally, even if something else granted reborn protection during the
        // effect.
        playerReference.SetHasRebornProtection(false);
    }

    private void IncreaseSize()
    {
        playerReference.IsSizeChanged = true;
        var currentScale = playerReference.objectTransform.localScale.x;
        var maximumScale = 3f;
        // DOTween scales the skeleton over 0.5 s while the physics changes below take effect at
        // once.
        playerReference.AnimController.skeletonAnimation.transform
                .DOScale(new Vector3(_targetMaximumScale, _targetMaximumScale, _targetMaximumScale), 0.5f);
        
        if (playerReference.controlling)
            AudioController.Instance.PlaySound(SoundTypes.sizeIncrease,playerReference.objectTransform.position);
        // Collider factor 2 here, paired with 1 in DefaultSize.
        playerReference.SetDefaultColliderSize(2f);
        
        if(playerReference.OnGround)
            playerReference.objectTransform.DOMoveY(playerReference.objectTransform.position.y + 2, 0.5f);
        currentScale = maximumScale;
        playerReference.ObjectRigidbody.mass = 2f;

        // Started by name so DefaultSize can stop it by the same name.
        StartCoroutine("ApplyFrictionForce");
    }

    private IEnumerator ApplyFrictionForce()
    {
        Rigidbody2D playerRb = playerReference.ObjectRigidbody;
        var frictionModifier = 4f;
        for (int i = 0; i < 5; i++)
        {
            // Five leftward pushes, 0.1 s apart, each equal to speed × 4 × GetMass(); for example,
            // speed 5 with a mass of 2 gives a push of 40.
            playerRb.AddForce(Vector3.left * playerRb.velocity.magnitude * frictionModifier * playerReference.GetMass());
            yield return new WaitForSeconds(0.1f);
        }
    }
    
    private void DefaultSize()
    {
        if (playerReference.controlling)
            AudioController.Instance.PlaySound(SoundTypes.sizeDecrease,playerReference.objectTransform.position);
        
        playerReference.IsSizeChanged = false;
        playerReference.SetDefaultColliderSize(1f);
        playerReference.ObjectRigidbody.mass = 1f;
        playerReference.AnimController.skeletonAnimation.transform  
                .DOScale(new Vector3(_defaultScale, _defaultScale, _defaultScale), 0.5f);
        
        // This only matters if the duration is shorter than the half second the pushes take.
        StopCoroutine("ApplyFrictionForce");
    }
}
