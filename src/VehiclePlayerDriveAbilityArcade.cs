/*
 * Arcade-style drive for a vehicle player, run on fixed updates while the player is alive and not
 * finished. It picks an animation from the front wheel's spin, pushes each wheel toward a capped
 * forward spin (forward spin is negative angular velocity), and refreshes the two grounded flags.
 * When the player is on the ground, it sets the engine sound pitch from the average wheel spin. A
 * set of coroutines can step the pitch along a fixed table, and AI players listen for the
 * controlled player's finish event between AbilityStart and OnDestroy.
 */
using System.Collections;
using UnityEngine;

using Assets.BG_Library.BG.PUP.Scripts.VehPlayer;
public class VehiclePlayerDriveAbilityArcade : VehicleAbility
{
    /// <summary>
    /// Set only for AI players, by the finish event handler.
    /// </summary>
    private bool isPlayerFinished;
    private float torqueMultiplier;

    [SerializeField]
    private bool _rearWheelGrounded;
    [SerializeField]
    private bool _frontWheelGrounded;

    /// <summary>
    /// Pitch steps used by EnginePitchUp and EnginePitchDown, indexed by _currentEnginePitchIndex,
    /// which starts at 0.
    /// </summary>
    private float[] _enginePitchArray;
    private int _currentEnginePitchIndex;

    private void EventManager_OnControlledPlayerFinish()
    {
        isPlayerFinished = true;
    }

    private bool GetRearWheelGrounded()
    {
        return _rearWheelGrounded;
    }

    private void SetRearWheelGrounded(bool val)
    {
        if (_rearWheelGrounded != val)
        {
            _rearWheelGrounded = val;
        }
    }

    private bool GetFrontWheelGrounded()
    {
        return _frontWheelGrounded;
    }

    private void SetFrontWheelGrounded(bool val)
    {
        if (_frontWheelGrounded != val)
        {
            _frontWheelGrounded = val;
        }
    }

    public override void AbilityStart()
    {
        SetRearWheelGrounded(false);
        SetFrontWheelGrounded(false);

        _enginePitchArray = new float[] { 0.3f, 0.5f, 0.7f, 1f, 1.2f, 1.4f, 1.6f };
        torqueMultiplier = 1;
        if (_player.isAIPlayer)
        {
            // Only AI players subscribe, and OnDestroy unsubscribes under the same condition so
            // the static event does not keep calling a destroyed ability.
            EventManager.OnControlledPlayerFinish += EventManager_OnControlledPlayerFinish;
        }
    }
    private void OnDestroy()
    {
        if (_player.isAIPlayer)
        {
            EventManager.OnControlledPlayerFinish -= EventManager_OnControlledPlayerFinish;
        }
    }

    public override void AbilityFixedUpdate()
    {
        if (_player.IsAlive() && !_player.isFinished)
        {
            // Bands use the absolute spin of wheel index 1: under 900 gives 6, 900 to under 1200
            // gives 4, and anything higher gives 1.
            float vel = Mathf.Abs(_player._wheels[1].GetRigidbody2D().angularVelocity);

            if (vel < 900)
            {
                torqueMultiplier = 6f;
            }
            else if (vel >= 900 && vel < 1200)
            {
                torqueMultiplier = 4f;
            }
            else
            {
                torqueMultiplier = 1;
            }

            // Above 2000 the rider shows the Ride animation, otherwise Gas.
            if (vel > 2000)
            {
                _player.animController.ChangeAnimationState(VehicleSpineAnimTypes.Ride);
            }
            else
            {
                _player.animController.ChangeAnimationState(VehicleSpineAnimTypes.Gas);
            }

            for (int i = 0; i < _player._wheels.Count; i++)
            {
                float currentVelocity = _player._wheels[i].GetRigidbody2D().angularVelocity;
                // Worked example with MaxWheelAngularVelocity 2600, where the boundary is -1100. A
                // wheel at -500, or one spinning backwards, gets an impulse of -15. A wheel
                // between -1100 and -2600 gets continuous torque of -EngineTorque times 3. A wheel
                // spinning faster than -2600 gets no torque, which caps the forward spin.
                if (currentVelocity > (-_player.MaxWheelAngularVelocity + 1500))
                {
                    _player._wheels[i].GetRigidbody2D().AddTorque(-15, ForceMode2D.Impulse);
                }
                else if (currentVelocity <= (-_player.MaxWheelAngularVelocity + 1500) && currentVelocity >= -_player.MaxWheelAngularVelocity)
                {
                    torqueMultiplier = 3;
                    _player._wheels[i].GetRigidbody2D().AddTorque(-_player.EngineTorque * torqueMultiplier);
                }
            }

            // The return value is not used here; the call only refreshes the serialized grounded
            // flags.
            IsTouchingGroundWithWheels();

            if (!_player.isFinished)
            {
                CheckVelocityToSetEngineAudioPitch();
            }
        }
    }

    private bool IsTouchingGroundWithWheels()
    {
        // Wheel index 0 is treated as the rear wheel and index 1 as the front.
        SetRearWheelGrounded(_player._wheels[0].CheckGround());
        SetFrontWheelGrounded(_player._wheels[1].CheckGround());

        return GetRearWheelGrounded() || GetFrontWheelGrounded();
    }

    private void CheckVelocityToSetEngineAudioPitch()
    {
        float vel1 = _player._wheels[0].GetRigidbody2D().angularVelocity;
        float vel2 = _player._wheels[1].GetRigidbody2D().angularVelocity;
        // The average is signed. Forward spin is negative, and CalculateEnginePitch takes the absolute
        // value.
        float averageVelocity = (vel1 + vel2) / 2;

        if (_player.OnGround)
        {
            _player.EngineAudioSource.pitch = CalculateEnginePitch(averageVelocity);
        }
    }

    private float CalculateEnginePitch(float playerVelocity)
    {
        var maxValue = 2600; //maxWheelAngularVelocity
        var minValue = 500;
        var leftSide = maxValue - minValue;
        var maxHit = 2f;
        var minHit = 0.66f;
        var rightSide = maxHit - minHit;

        // A linear scale with no offset: result = v × 1.34 / 2100. An average of -2100 gives pitch
        // 1.34 and -1050 gives 0.67, and Abs makes backward and forward spin give the same pitch.
        var result = (playerVelocity * rightSide) / leftSide;

        return Mathf.Abs(result);
    }

    private void ChangeEnginePitch(int startPitch, int endPitch)
    {
        // Equal indices choose IncreaseEnginePitch.
        if (startPitch > endPitch)
        {
            DecreaseEnginePitch();
        }
        else
        {
            IncreaseEnginePitch();
        }
    }

    private void IncreaseEnginePitch()
    {
        StartCoroutine("EnginePitchUp");
    }

    IEnumerator EnginePitchUp()
    {
        WaitForSeconds wait = new WaitForSeconds(0.1f);
        // Moves one step up the table over 10 ticks of 0.1 seconds, e.g. index 0 to 1 goes from
        // 0.3 to 0.5 in increments of 0.02. At the top of the table nothing changes.
        if (_currentEnginePitchIndex + 1 < _enginePitchArray.Length)
        {
            float currentPitch = _enginePitchArray[_currentEnginePitchIndex];
            float targetPitch = _enginePitchArray[_currentEnginePitchIndex + 1];

            float pitchDifference = targetPitch - currentPitch;
            int steps = 10;
            float incrementValue = pitchDifference / steps;

            for (int i = 0; i < steps; i++)
            {
                currentPitch += incrementValue;
                _player.EngineAudioSource.pitch = currentPitch;
                yield return wait;
            }

            _currentEnginePitchIndex++;
            if (_currentEnginePitchIndex > _enginePitchArray.Length - 1)
            {
                _currentEnginePitchIndex = _enginePitchArray.Length - 1;
            }
        }
        else
        {
            yield return null;
        }
    }

    private void DecreaseEnginePitch()
    {
        StartCoroutine("EnginePitchDown");
    }

    IEnumerator EnginePitchDown()
    {
        WaitForSeconds wait = new WaitForSeconds(0.1f);
        // Runs only when the index is 2 or more, so this path steps down no lower than index 1.
        if (_currentEnginePitchIndex - 1 > 0)
        {
            float currentPitch = _enginePitchArray[_currentEnginePitchIndex];
            float targetPitch = _enginePitchArray[_currentEnginePitchIndex - 1];

            float pitchDifference = currentPitch - targetPitch;
            int steps = 10;
            float decrementValue = pitchDifference / steps;

            for (int i = 0; i < steps; i++)
            {
                currentPitch -= decrementValue;
                _player.EngineAudioSource.pitch = currentPitch;
                yield return wait;
            }

            _currentEnginePitchIndex--;
            if (_currentEnginePitchIndex < 0)
            {
                _currentEnginePitchIndex = 0;
            }
        }
        else
        {
            yield return null;
        }
    }

    public override void Stop(float duration, bool immidiateStop)
    {
    }
}
