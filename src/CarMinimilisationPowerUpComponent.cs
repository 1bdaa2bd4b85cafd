/*
 * Shrinks a vehicle player for a while, damps its handling, then grows it back. Init caches the
 * vehicle's starting scale and angular drag. Minimize starts the Minimizer coroutine only if the
 * vehicle is unprotected and not already shrunk. Minimizer saves inertia, cuts torque and
 * velocity, scales the body down in 30 steps, holds for the configured duration, then calls
 * TurnScaleToNormal. TurnScaleToNormal restores torque and starts Maksimize, which scales the body
 * back up and restores the saved physics values. _isMinimized stays true from the start of
 * shrinking until the grow-back ends, which blocks a second shrink.
 */
using System.Collections;
using FunRaceSounds;
using UnityEngine;

public class CarMinimilisationPowerUpComponent : BasePowerUpComponent
{
    /// <summary>
    /// Captured once in Init, so the grow-back always returns to the scale the vehicle had at Init
    /// time.
    /// </summary>
    private Vector3 _defaultScale;
    private float _idealScale = 1f;
    private float _minimizedScale = .55f;
    private VehiclePlayer _vehiclePlayer;
    private bool _isMinimized;
    /// <summary>
    /// Captured in Init and restored at the end of Maksimize, after Minimizer forces angular drag
    /// to 10000.
    /// </summary>
    private float _angularDrapTemp;

    /// <summary>
    /// Saved at the start of each Minimizer run and written back only at the end of Maksimize.
    /// </summary>
    private float tempIntertia;
    
    public override void Init(BasePlayer player)
    {
        _vehiclePlayer = player as VehiclePlayer;
        powerUpType = PowerUpType.CarMinimalisation;
        // Read once at Init; this is how long the vehicle stays small between the shrink and the
        // grow-back.
        duration = BasePowerupManager.Instance.GetPowerUpEffectTime(PowerUpType.CarMinimalisation);
        _defaultScale = _vehiclePlayer.objectTransform.localScale;
        _angularDrapTemp = _vehiclePlayer.ObjectRigidbody.angularDrag;
    }
    public override void ApplyPowerUpUsage(PowerUpType type,object[] extraInfo = null)
    {
        if (powerUpType == type)
            Minimize();
    }

    public void Minimize()
    {
        // Protected vehicles are unaffected, and _isMinimized rejects a shrink while one is
        // already in progress or active.
        if (!_vehiclePlayer.IsProtected && !_isMinimized)
            StartCoroutine("Minimizer");
    }

    private IEnumerator Minimizer()
    {
        tempIntertia = _vehiclePlayer.ObjectRigidbody.inertia;
        // Set before the first yield, so a Minimize call that arrives mid-shrink is rejected.
        _isMinimized = true;
        WaitForSeconds wait = new WaitForSeconds(0.01f);
        _vehiclePlayer.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.changeSize));
        _vehiclePlayer.EngineTorque = 15;
        _vehiclePlayer.ManipulateVelocity(0.5f);
        // These very large angular drag and inertia values damp the body's rotation while it is
        // small; Maksimize puts back the saved values.
        _vehiclePlayer.ObjectRigidbody.angularDrag = 10000;
        _vehiclePlayer.ObjectRigidbody.inertia = 1000;
        foreach (Wheel wheel in _vehiclePlayer._wheels)
        {
            wheel.Minimize();
        }
        
        const int minimizeSteps = 30;
        // The step is the minimized scale divided by the step count, not the gap to the default:
        // 0.55 / 30 ≈ 0.0183. With a default x of 1, the scale passes below 0.55 after 25
        // decrements (about 0.542) and then stays there for the remaining steps.
        var decreasingValue = _minimizedScale / minimizeSteps;
        var currentScale = _defaultScale.x;

        AudioController.Instance.PlaySound(SoundTypes.sizeDecrease,_vehiclePlayer.objectTransform.position);
        for (int i = 0; i < minimizeSteps; i++)
        {
            // The scale is applied before the decrement, so the first step shows the full default
            // scale, and each step waits at least 0.01 s.
            _vehiclePlayer.objectTransform.localScale = new Vector3(currentScale, currentScale,currentScale);
            yield return wait;
            if (currentScale > _minimizedScale)
            {
                currentScale -= decreasingValue;
            }
        }

        // Snaps uniformly to exactly 0.55, because the stepped value can land just under it.
        _vehiclePlayer.objectTransform.localScale=new Vector3(_minimizedScale,_minimizedScale,_minimizedScale);
        // The ghosts get the last stepped value rather than the snapped one.
        _vehiclePlayer.GhostSpriteController.SetScaleToGhosts(currentScale);
        // After the hold, the restore runs automatically; TurnScaleToNormal is also public and can
        // be called from elsewhere.
        yield return new WaitForSeconds(duration);
        TurnScaleToNormal();
    }
   

    public void TurnScaleToNormal()
    {
        // Acts only while minimized. Torque comes back from the vehicle's own saved value, and
        // ghost scale goes back to 1.
        if (_isMinimized)
        {
            _vehiclePlayer.EngineTorque = _vehiclePlayer._engineTorqueTemp;
            _vehiclePlayer.GhostSpriteController.SetScaleToGhosts(_idealScale);
            StartCoroutine("Maksimize");
        }
    }
    private IEnumerator Maksimize()
    {
        WaitForSeconds wait = new WaitForSeconds(0.01f);
        _vehiclePlayer.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.changeSize));
        const int steps = 30;
        // The grow-back uses the same 0.55 / 30 step, starting at 0.55 and adding before each
        // assignment. With a default of 1, it reaches about 1.008 after 25 steps and stops
        // growing.
        var incrementValue = _minimizedScale / steps;
        var currentScale = _minimizedScale;

        foreach (Wheel wheel in _vehiclePlayer._wheels)
        {
            wheel.Maksimize();
        }
        
        AudioController.Instance.PlaySound(SoundTypes.sizeIncrease,_vehiclePlayer.objectTransform.position);
        for (int i = 0; i < steps; i++)
        {
            if (currentScale < _defaultScale.x)
            {
                currentScale += incrementValue;
            }
            _vehiclePlayer.objectTransform.localScale = new Vector3(currentScale, currentScale, currentScale);
            yield return wait;
        }  
         
        // Physics values are restored only after the grow animation, so the damping lasts through
        // it. The final scale snaps to the cached default.
        _vehiclePlayer.ObjectRigidbody.inertia = tempIntertia;
        _vehiclePlayer.ObjectRigidbody.angularDrag = _angularDrapTemp;
        _vehiclePlayer.objectTransform.localScale = _defaultScale;
        _vehiclePlayer.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.reborn,1f));
        // Cleared last, so a new shrink can start only once the vehicle is fully restored.
        _isMinimized = false;
    }
}
