/*
 * Horizontal running for a player, run each physics step. It zeroes x speed against a front
 * obstacle; otherwise it accelerates toward the player's max speed unless a stop is pending, and
 * pulls speeds above max back down. Run or idle animation, animation speed and footstep audio
 * follow x velocity. AI players also reset acceleration when the controlled player finishes.
 */
using UnityEngine;

public class RunAbility : PlayerAbility
{
    /// <summary>
    /// Acceleration per second on x, scaled by a speed-dependent factor in ApplyAcceleration.
    /// </summary>
    public Vector2 acceleration = new Vector2(6.5f, 0);
    /// <summary>
    /// Weights applied to velocity before its magnitude picks the acceleration tier.
    /// </summary>
    public Vector2 accelerationWeight = new Vector2(1.0f, 1.0f);
    /// <summary>
    /// Fraction of x speed kept each physics step while above max speed.
    /// </summary>
    public float maxSpeedClampFactor = 0.97f;

    /// <summary>
    /// Seconds left in which acceleration is skipped; it counts down every physics step and may go
    /// negative.
    /// </summary>
    private float stopDuration = 0f;

    private void EventManager_OnControlledPlayerFinish()
    {
        acceleration = new Vector2(6.5f, 0);
    }

    public override void AbilityStart()
    {
        stopDuration = 0;
        if (_player.isAIPlayer)
        {
            // Subscribed only for AI players; OnDestroy unsubscribes under the same check, so the
            // two stay paired as long as isAIPlayer does not change.
            EventManager.OnControlledPlayerFinish += EventManager_OnControlledPlayerFinish;
        }

    }

    private void OnDestroy() {
        if (_player.isAIPlayer)
        {
            EventManager.OnControlledPlayerFinish -= EventManager_OnControlledPlayerFinish;
        }
    }

    public override void AbilityFixedUpdate()
    {
        stopDuration -= Time.fixedDeltaTime;
        if (_player.FrontCheck())
        {
            // Blocked in front: x speed drops to 0, y is kept, and no acceleration or drag runs
            // this step.
            _player.ObjectRigidbody.velocity = new Vector2(0, _player.ObjectRigidbody.velocity.y);
        }
        else
        {
            UpdateAcceleration();
        }

        if (_player.ObjectRigidbody.velocity.x > 1.7f)
        {
            if (_player.OnGround && _player.GetIsAlive())
            {
                if (_player.CharacterMotionState != SpineAnimationTypes.slide)
                {
                    _player.ChangeCharacterMotionState(SpineAnimationTypes.run);
                }

				float velocity = _player.ObjectRigidbody.velocity.x;

				// Lerp clamps its factor to 0 to 1, so animation speed goes from 0.5 at rest to
				// 1.7 at 12 and stays there above that; at 6 it is 1.1.
				float currentAnimSpeed = Mathf.Lerp(0.5f, 1.7f, velocity / 12f);
				_player.AnimController.ChangeAnimationSpeed(currentAnimSpeed);

				// Velocity already exceeds 1.7 in this branch, so the pitch is zeroed only while
				// sliding.
				if (velocity > 1.7f && !_player.IsSliding())
                {
					_player.PlayerFootStepsAudioSource.pitch = CalculateFootStepsPitch(velocity);
					// Volume is picked again every physics step for variation.
					_player.PlayerFootStepsAudioSource.volume = Random.Range(0.5f, 1f);
				}
                else
                {
					_player.PlayerFootStepsAudioSource.pitch = 0;
                }

                if(!_player.PlayerFootStepsAudioSource.isPlaying)
                    _player.PlayerFootStepsAudioSource.Play();
			}
            else
            {
                _player.PlayerFootStepsAudioSource.pitch = 0;
            }
		}
        else
        {
            // Idle is set only when nearly stopped and not climbing or falling, so those states
            // keep their animation.
            if (System.Math.Abs(_player.ObjectRigidbody.velocity.x) < 0.01f && 
                _player.CharacterMotionState != SpineAnimationTypes.climbing && 
                _player.CharacterMotionState != SpineAnimationTypes.falling)
            {
                _player.ChangeCharacterMotionState(SpineAnimationTypes.idle);
				_player.PlayerFootStepsAudioSource.Stop();
			}
		}
    }

    /// <summary>
    /// Pitch is velocity times 1/10.3: 1.7 gives about 0.17, 6 about 0.58, 12 about 1.17.
    /// </summary>
    private float CalculateFootStepsPitch(float playerVelocity)
    {
		float maxVelocity = 12f;
		float minVelocity = 1.7f;
		float difference = maxVelocity - minVelocity;

		float maxPitch = 1.5f;
		float minPitch = 0.5f;
		float differencePitch = maxPitch - minPitch;

		float currentPitch = (playerVelocity * differencePitch) / difference;

		return currentPitch;
	}


    private void UpdateAcceleration()
    {
        // While a stop is pending, velocity is left alone, but drag still runs.
        if (stopDuration <= 0)
        {
            _player.ObjectRigidbody.velocity = ApplyAcceleration(_player.ObjectRigidbody.velocity, _player.GetMaxSpeed(), acceleration, !_player.NewGroundCheck());
        }         

        ApplyDrag();
    }

    /// <summary>
    /// Keeps 80 percent of x speed and never lets it go below zero.
    /// </summary>
    private void StopDrag()
    {
        float velocity = _player.ObjectRigidbody.velocity.x;

        velocity *= 0.8f;

        if (velocity < 0f)
        {
            velocity = 0f;
        }

        _player.ObjectRigidbody.velocity = new Vector2(velocity, _player.ObjectRigidbody.velocity.y);
    }

    /// <summary>
    /// Clamps the velocity of the player, simulates friction
    /// </summary>
    private void ApplyDrag()
    {
        float velocity = _player.ObjectRigidbody.velocity.x;

        // Example with max 10: 12 becomes 11.64 this step, while 10.2 becomes 9.894 and is raised
        // to exactly 10, so drag never pushes below max.
        if (velocity > _player.GetMaxSpeed())
        {
            velocity *= maxSpeedClampFactor;

            if (velocity < _player.GetMaxSpeed())
            {
                velocity = _player.GetMaxSpeed();
            }

            _player.ObjectRigidbody.velocity = new Vector2(velocity, _player.ObjectRigidbody.velocity.y);
        }
    }

    private Vector2 ApplyAcceleration(Vector2 vel, float maxSpeed, Vector2 acceleration, bool inAir)
    {
        float speed = vel.x;
        float speedY = vel.y;

        // At or above max speed nothing is added; ApplyDrag handles any excess.
        if (speed >= maxSpeed)
        {
            return vel;
        }

        float applicationFactor = 1f;

        // The magnitude includes y, so fast vertical movement can place the player in a
        // lower-factor tier.
        Vector2 miscScale = Vector2.Scale(vel, accelerationWeight);

        // Tiers against maxSpeed: below 10 percent or moving backwards 8, below 20 percent 6,
        // below 50 percent 3.1, 50 to 80 percent 1, above 80 percent 0.5, above 90 percent 0.3.
        if (miscScale.magnitude < 0.1 * maxSpeed || speed < 0)
        {
            applicationFactor = 8f;
        }
        else if (miscScale.magnitude < 0.2 * maxSpeed)
        {
            applicationFactor = 6f;
        }
        else if (miscScale.magnitude < 0.5 * maxSpeed)
        {
            applicationFactor = 3.1f;
        }
        else if (miscScale.magnitude > 0.9 * maxSpeed)
        {
            applicationFactor = 0.3f;
        }
        else if (miscScale.magnitude > 0.8 * maxSpeed)
        {
            applicationFactor = 0.5f;
        }

        // In the air the factor is cut to a fifth.
        if (inAir)
        {
            applicationFactor *= 0.2f;
        }

        // Example with max 10, velocity (3,0) on the ground and a 0.02 s step: the factor is 3.1,
        // adding 6.5 * 3.1 * 0.02 = 0.403 to x.
        var newVelocity = vel + acceleration * applicationFactor * Time.fixedDeltaTime;

        if (newVelocity.magnitude > maxSpeed)
        {
            Vector2.ClampMagnitude(newVelocity, maxSpeed);
        }

        return newVelocity;
    }

    /// <summary>
    /// Only the duration is stored; acceleration resumes once the countdown in AbilityFixedUpdate
    /// reaches zero.
    /// </summary>
    public override void Stop(float duration, bool immediateStop = true)
    {
        stopDuration = duration;
    }

    public override void PlayerStateChanged()
    {
        // On finish the runner coasts for 1 s without acceleration and switches to idle.
        if(_player.CharacterMotionState == SpineAnimationTypes.finish)
        {
            Stop(1, false);
            _player.ChangeCharacterMotionState(SpineAnimationTypes.idle);
        }
    }
}
