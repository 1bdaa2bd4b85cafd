/*
 * Controls running while the rope is not attached. Each fixed step it counts down any stop,
 * accelerates toward a top speed, slows speed above it, and sets the run or idle animation, the
 * animation speed and the footstep audio. ApplyAcceleration also rewrites maxSpeed and the gravity
 * scale depending on whether the player is grounded. Stop pauses acceleration for a time and can
 * zero velocity.
 */
using System.Resources;
using UnityEngine;

public class RopeRunAbility : RopeAbility
{
   
    public const float DEFAULT_GRAVITY_SCALE = 0.75f;

    private float stopDuration;
    /// <summary>
    /// Overwritten by every step that runs ApplyAcceleration: 20 in the air and the player's ground
    /// maximum on the ground, so the initial 6 lasts only until the first such step.
    /// </summary>
    public float maxSpeed = 6;

    // These control the speed the player reaches maxSpeed
    private Vector2 acceleration = new Vector2(4, 0);
    private Vector2 accelerationWeight = new Vector2(1.0f, 1.0f); // Higher values cause faster acceleration
    private float maxSpeedClampFactor = 0.97f; // Determines the amount of speed that is kept after reaching max speed

    public override void AbilityStart()
    {
        stopDuration = 0;
    }

    public override void AbilityFixedUpdate()
    {
        if (!_player.GetIsRopeAttached())
        {

            // The countdown runs only while the rope is detached, so time spent swinging does not
            // use up a Stop duration.
            stopDuration -= Time.fixedDeltaTime;
            UpdateAcceleration();

            if (_player.GetVelocity().x > 0.01f && _player.NewGroundCheck() && !_player.isFinished)
            {


                if (!_player.swingAbility.isRopeButtonDown) {
                    _player.AnimController.ChangeAnimationState(SpineAnimationTypes.run);
                }
                // Animation speed follows x velocity, and Lerp clamps the fraction: 0 gives 0.5, 6
                // gives 0.95, and 12 or more gives 1.4.
                float speed = Mathf.Lerp(.5f, 1.4f, _player.GetVelocity().x / 12);
                _player.AnimController.ChangeAnimationSpeed(speed);
                
                
                var xVelocity = _player.GetVelocity().x;
                // Above 1.7 on the ground, pitch scales with speed and volume is randomised every
                // step; otherwise pitch is set to 0, though the source is still started below if
                // it is not playing.
                if (xVelocity > 1.7f && _player.OnGround)
                {
                    _player.PlayerFootStepAudioSource.pitch = CalculateFootStepsPitch(xVelocity);
                    _player.PlayerFootStepAudioSource.volume = Random.Range(0.5f, 1f);
                }
                else
                    _player.PlayerFootStepAudioSource.pitch = 0f;

                if (!_player.PlayerFootStepAudioSource.isPlaying)
                {
                    _player.PlayerFootStepAudioSource.Play();
                }
            }
            else if (Mathf.Abs(_player.GetVelocity().x) < 0.01f && _player.OnGround)
            {
                // Near-zero x velocity on the ground switches to idle and silences the footsteps;
                // any other state, such as being airborne, only stops the footsteps.
                _player.AnimController.ChangeAnimationState(SpineAnimationTypes.idle);
                _player.PlayerFootStepAudioSource.Stop();
            }else if (_player.PlayerFootStepAudioSource.isPlaying)
            {
                _player.PlayerFootStepAudioSource.Stop();
            }

        }
    }

    /// <summary>
    /// Scales velocity by 1.0 / 10.3, the pitch span over the footstep speed span: 10.3 gives 1.0,
    /// 1.7 gives about 0.17 and 12 gives about 1.17.
    /// </summary>
    private float CalculateFootStepsPitch(float playerVelocity)
    {
        float playerMaxSpeed = 12;
        float playerMinSpeedForFootSteps = 1.7f;
        float playerFootstepsPitchNumerator = playerMaxSpeed - playerMinSpeedForFootSteps;

        float pitchMin = 0.5f;
        float pitchMax = 1.5f;
        float pitchDenominator = pitchMax - pitchMin;
        
        float playerFootstepsNormalizer = playerVelocity * pitchDenominator / playerFootstepsPitchNumerator;

        return playerFootstepsNormalizer;
    }
    
    void UpdateAcceleration()
    {
        // Acceleration is skipped while a Stop is counting down, but drag above maxSpeed still
        // applies.
        if (stopDuration <= 0)
        {
            _player.ObjectRigidbody.velocity = ApplyAcceleration(_player.ObjectRigidbody.velocity, maxSpeed, acceleration, !_player.NewGroundCheck());
        }
     
        ApplyDrag();
    }

    private void StopDrag()
    {
        float newHorizontalVelocity = _player.GetVelocity().x;
        newHorizontalVelocity *= 0.95f;
        if (newHorizontalVelocity < 0)
            newHorizontalVelocity = 0;
        _player.ObjectRigidbody.velocity = new Vector2(newHorizontalVelocity, _player.GetVelocity().y);
    }
    
    /// <summary>
    /// Removes 3% of the speed per step while above maxSpeed, never going below it: at maxSpeed 6,
    /// 8 becomes 7.76 and 6.1 snaps to 6.
    /// </summary>
    private void ApplyDrag()
    {
        float newHorizontalVelocity = _player.GetVelocity().x;
        if (newHorizontalVelocity > maxSpeed)
        {
            newHorizontalVelocity *= maxSpeedClampFactor;
            if (newHorizontalVelocity < maxSpeed)
                newHorizontalVelocity = maxSpeed;
            _player.ObjectRigidbody.velocity = new Vector2(newHorizontalVelocity, _player.GetVelocity().y);
        }
    }

    /// <summary>
    /// The maxSpeed parameter hides the field. The field is updated below, but the comparisons use
    /// the value passed in, which is the field's value from before this call.
    /// </summary>
    private Vector2 ApplyAcceleration(Vector2 vel, float maxSpeed, Vector2 acceleration, bool inAir)
    {

        float currentHorizontalVelocity = vel.x;
        float currentVerticalVelocity = vel.y;

        // In the air, velocity is returned unchanged, the cap is raised to 20 and gravity is
        // lightened to 0.6.
        if (inAir)
        {
            this.maxSpeed = 20;
            _player.SetGravityScale(.6f);
            
            return vel;
        }


        this.maxSpeed = _player.GetMaxSpeedOnGround();
        _player.SetGravityScale(DEFAULT_GRAVITY_SCALE);


        if (currentHorizontalVelocity >= maxSpeed)
        {
            return vel;
        }

        float accelerationMultiplier = 1;
        Vector2 scaledVelocity = Vector2.Scale(vel, accelerationWeight);


        // Tiers compare overall speed, vertical part included, with maxSpeed. At 6: under 0.6 or
        // moving left gives 8, under 1.2 gives 6, under 3 gives 3.1, 3 to 4.8 keeps 1, above 4.8
        // up to 5.4 gives 0.5, and above 5.4 gives 0.3.
        if (scaledVelocity.magnitude < 0.1 * maxSpeed || currentHorizontalVelocity < 0)
        {
            accelerationMultiplier = 8;
        }
        else if (scaledVelocity.magnitude < 0.2 * maxSpeed)
        {
            accelerationMultiplier = 6;
        }
        else if (scaledVelocity.magnitude < 0.5 * maxSpeed)
        {
            accelerationMultiplier = 3.1f;
        }
        else if (scaledVelocity.magnitude > 0.9 * maxSpeed)
        {
            accelerationMultiplier = 0.3f;
        }
        else if (scaledVelocity.magnitude > 0.8 * maxSpeed)
        {
            accelerationMultiplier = 0.5f;
        }


        // Only x is accelerated; with multiplier 8 and a 0.02 fixed step this adds 4 × 8 × 0.02 =
        // 0.64 per step.
        Vector2 newVelocity = vel + acceleration * accelerationMultiplier * Time.fixedDeltaTime;


        if (newVelocity.magnitude > maxSpeed)
        {
            Vector2.ClampMagnitude(newVelocity, maxSpeed);
        }


        return newVelocity;
    }

    /// <summary>
    /// Sets the countdown read by UpdateAcceleration; with immediateStop the body also halts at
    /// once, otherwise it only stops accelerating.
    /// </summary>
    public override void Stop(float duration, bool immediateStop = true)
    {
        stopDuration = duration;
        if (immediateStop)
        {
            _player.ObjectRigidbody.velocity = Vector2.zero;
        }
    }

    public override void PlayerStateChanged()
    {
    }

    public override void JumpButtonClick()
    {
        base.JumpButtonClick();
    }
}
