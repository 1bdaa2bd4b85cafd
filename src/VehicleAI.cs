/*
 * Drives a vehicle bot each frame. It presses any held powerup, steers the car's tilt in the air
 * with the rotate buttons, and holds rotate-right to recover from a stall. On a timer it also
 * rolls whether to steer toward deliberately wrong angles. All tuning comes from the
 * VehicleAILevel set by SetAIProperties, which must happen before MyUpdate runs outside wait mode.
 * While waiting for the controlled player, powerups and steering are skipped and only the
 * behaviour runs. The constructor subscribes to the controlled player's finish event and OnDestroy
 * removes it.
 */
using System.Collections.Generic;
using UnityEngine;

public class VehicleAI : AIBase
{
    #region ReferencedClasses

    /// <summary>
    /// Tuning for the current level; null until SetAIProperties, and dereferenced by FixCarBalance
    /// and ChangeCanMistake.
    /// </summary>
    private VehicleAILevel _currentAILevel = null;
    private List<VehicleAILevel> _aiLevels = null;

    #endregion ReferencedClasses

    #region Non_SerializedMemberVars

    private VehiclePlayer _owner;
    /// <summary>
    /// Stall recovery: seconds spent slow, seconds rotate-right has been held while moving, and
    /// their limits, which CheckCarIsCrashed resets to 2.5 and 1 on each call.
    /// </summary>
    private float _crashControlTimer = 0;
    private float _buttonDownTime = 0;
    private float _crashControlSecond = 3;
    private float _buttonDownTimeCheckValue = 1;
    private bool _isRightButtonDown = false;

    /// <summary>
    /// When true, FixCarBalance in free air aims for the level's false angle range instead of for
    /// level.
    /// </summary>
    private bool _canMakeMistake = false;

    private RaycastHit2D _heightDetector;

    private bool isWaitForControlledPlayerModeOn;
    #endregion Non_SerializedMemberVars

    #region GameConstantConstants

    /// <summary>
    /// Base tolerances; the in-air threshold and the wheel ray length are adjusted by the level's
    /// fault values.
    /// </summary>
    private float _optimumVehicleAngleThresholdInAir = 25;
    private float _optimumVehicleAngleTargetOnGround = 30;
    private float _optimumWheelRayLength = 10;
    /// <summary>
    /// Starting above the 2.5 s limit makes the first ChangeCanMistake call roll at once.
    /// </summary>
    private float _changeMistakeTimer = 4;
    private float _changeMistakeTimeLimit = 2.5f;

    #endregion GameConstantConstants

    public VehicleAI(VehiclePlayer player)
    {
        _owner = player;
        previousLevel = -50;
        EventManager.OnControlledPlayerFinish += EventManager_OnControlledPlayerFinish;
    }

    /// <summary>
    /// Acts only on a change, so repeated calls with the same value press or release nothing;
    /// releasing also clears the held time.
    /// </summary>
    public void ChangeTurnRightButtonState(bool isDown)
    {
        if (_isRightButtonDown != isDown)
        {
            _isRightButtonDown = isDown;

            if (_isRightButtonDown == true)
            {
                _owner.RotateRightButtonDown(true);
            }
            else
            {
                _owner.RotateRightButtonUp(true);
                _buttonDownTime = 0;
            }
        }
    }

    public override void OnDestroy()
    {
        EventManager.OnControlledPlayerFinish -= EventManager_OnControlledPlayerFinish;
    }

    /// <summary>
    /// When the controlled player finishes, the bot moves to GodBot and leaves wait mode.
    /// </summary>
    private void EventManager_OnControlledPlayerFinish()
    {
        ChangeAILevel((int)BotLevel.GodBot);
        WaitForControlledPlayer(false);
    }

    public override void MyUpdate()
    {
        if (PowerUpCanBeUsed())
        {
            _owner.PowerupButtonClicked(true);
        }

        if (isWaitForControlledPlayerModeOn == false)
        {
            FixCarBalance();
            CheckCarIsCrashed();
            ChangeCanMistake();
        }

        currentBehaviour.BehaviourUpdate();
    }

    /// <summary>
    /// Runs only while at least one wheel is off the ground. With both wheel rays hitting ground it
    /// compares the axle with the ground slope. Otherwise, if the car is fast and nothing is
    /// overhead, it levels the car or, in mistake mode, keeps it within the level's false range.
    /// </summary>
    private void FixCarBalance()
    {
        if (!_owner._wheels[0].IsGrounded || !_owner._wheels[1].IsGrounded)
        {
            // A larger WheelRayLengthFault shortens the ray, so the ground is seen later.
            float wheelRayLength = _optimumWheelRayLength - _currentAILevel.WheelRayLengthFault;

            Vector2 wheel1Point = _owner._wheels[0].GetTransform().position;
            // p - (p + (0,1)) is (0,-1), so the ray points straight down.
            Vector2 wheel1Direction = wheel1Point - (wheel1Point + new Vector2(0, 1));
            RaycastHit2D wheel1Raycast = Physics2D.Raycast(wheel1Point, wheel1Direction, wheelRayLength, (int)_owner.lm);

            Vector2 wheel2Point = _owner._wheels[1].GetTransform().position;
            Vector2 wheel2Direction = wheel2Point - (wheel2Point + new Vector2(0, 1));
            RaycastHit2D wheel2Raycast = Physics2D.Raycast(wheel2Point, wheel2Direction, wheelRayLength, (int)_owner.lm);

            RaycastHit2D raycastUp = Physics2D.Raycast(_owner.transform.position, Vector2.up, _optimumWheelRayLength, (int)_owner.lm);
            _heightDetector = Physics2D.Raycast(_owner.transform.position, -Vector2.up, _optimumWheelRayLength, (int)_owner.lm);

            if (wheel1Raycast.collider != null && wheel2Raycast.collider != null)
            {
                Vector2 wheeleDistance = wheel2Point - wheel1Point;
                Vector2 groundLength = wheel2Raycast.point - wheel1Raycast.point;

                // Vector2.Angle is unsigned, 0 to 180 degrees between axle and ground chord;
                // GetFakeAngle then adds up to 5 degrees of noise either way.
                float angle = Vector2.Angle(wheeleDistance, groundLength);

                float fakeAngle = GetFakeAngle(angle, 5f);

                var angleThresholdInAir = _optimumVehicleAngleThresholdInAir + _currentAILevel.AngleThresholdInAirFault;

                // Corrections happen only above x speed 7; the higher wheel decides the rotate
                // direction, and inside the threshold both buttons are released.
                if (_owner.ObjectRigidbody.velocity.x > 7)
                {
                    if (fakeAngle > angleThresholdInAir && fakeAngle > 0)
                    {
                        if (wheel1Point.y > wheel2Point.y)
                        {
                            _owner.RotateRightButtonDown(true);
                        }
                        else
                        {
                            _owner.RotateLeftButtonDown(true);
                        }
                    }
                    else if (fakeAngle < -angleThresholdInAir && fakeAngle < 0)
                    {
                        if (wheel1Point.y < wheel2Point.y)
                        {
                            _owner.RotateLeftButtonDown(true);
                        }
                        else
                        {
                            _owner.RotateRightButtonDown(true);
                        }
                    }
                    else
                    {
                        _owner.RotateLeftButtonUp(true);
                        _owner.RotateRightButtonUp(true);
                    }
                }
            }
            else if (_owner.ObjectRigidbody.velocity.x > 7 && raycastUp.collider == null)
            {
                var angleTargetOnGround = _optimumVehicleAngleTargetOnGround;
                // DeltaAngle maps the 0 to 360 Euler z to -180 to 180, so 350 becomes -10 and Abs
                // measures tilt either way.
                float angle = Mathf.DeltaAngle(0f, _owner.objectTransform.localEulerAngles.z);

                // Signed tilt of the car's up from world up, compared with the level's false
                // limits in mistake mode.
                float targetRelativeAngle = Vector2.SignedAngle(Vector2.up, _owner.objectTransform.up);
                float lowerAngleLimit = _currentAILevel.FalseAngleLowerLimit;
                float upperAngleLimit = _currentAILevel.FalseAngleUpperLimit;

                if (_canMakeMistake)
                {
                    if (targetRelativeAngle < lowerAngleLimit)
                    {
                        _owner.RotateLeftButtonDown(true);
                    }
                    else if (targetRelativeAngle > upperAngleLimit)
                    {
                        _owner.RotateRightButtonDown(true);
                    }
                    else
                    {
                        _owner.RotateLeftButtonUp(true);
                        _owner.RotateRightButtonUp(true);
                    }
                }
                else
                {
                    if (Mathf.Abs(angle) > angleTargetOnGround)
                    {
                        if (wheel1Point.y > wheel2Point.y)
                        {
                            _owner.RotateRightButtonDown(true);
                        }
                        else
                        {
                            _owner.RotateLeftButtonDown(true);
                        }
                    }
                    else
                    {
                        _owner.RotateLeftButtonUp(true);
                        _owner.RotateRightButtonUp(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uniform random float in trueAngle plus or minus faultValue; 20 and 5 give a value from 15 to
    /// 25.
    /// </summary>
    private float GetFakeAngle(float trueAngle, float faultValue)
    {
        float fakeAngle = 0;

        float lowerBound = trueAngle - faultValue;
        float upperBound = trueAngle + faultValue;

        fakeAngle = Random.Range(lowerBound, upperBound);

        return fakeAngle;
    }

    /// <summary>
    /// Speed between -1 and 6 counts as stalled, and after more than 2.5 s of it rotate-right is
    /// pressed. Once moving again the stall timer resets, and the press is released after more than
    /// 1 s of held movement. Held time stays at zero while stalled, so that second count starts
    /// only when the car moves.
    /// </summary>
    private void CheckCarIsCrashed()
    {
        if (isWaitForControlledPlayerModeOn)
        {
            return;
        }

        float currentVelX = _owner.ObjectRigidbody.velocity.x;

        _crashControlSecond = 2.5f;
        _buttonDownTimeCheckValue = 1;

        if (currentVelX < 6 && currentVelX > -1)
        {
            _crashControlTimer += Time.deltaTime;
            _buttonDownTime = 0;

            if (_crashControlTimer > _crashControlSecond)
            {
                ChangeTurnRightButtonState(true);
            }
        }
        else
        {
            _crashControlTimer = 0;

            if (_isRightButtonDown)
            {
                _buttonDownTime += Time.deltaTime;

                if (_buttonDownTime > _buttonDownTimeCheckValue)
                {
                    ChangeTurnRightButtonState(false);
                }
            }
        }
    }

    /// <summary>
    /// After the current limit passes it rerolls the mistake state, then keeps the result for
    /// KeepBadStateTime or KeepGoodStateTime.
    /// </summary>
    private void ChangeCanMistake()
    {
        _changeMistakeTimer += Time.deltaTime;

        if (_changeMistakeTimer > _changeMistakeTimeLimit)
        {
            ChangeMistakeState();
            _changeMistakeTimer = 0;

            if (_canMakeMistake)
            {
                _changeMistakeTimeLimit = _currentAILevel.KeepBadStateTime;
            }
            else
            {
                _changeMistakeTimeLimit = _currentAILevel.KeepGoodStateTime;
            }
        }
    }

    private void ChangeMistakeState()
    {
        // Integer Random.Range(0, 100) returns 0 to 99, so MistakeFrequency acts as a percentage:
        // 30 gives mistakes on 30 of 100 rolls, 0 never does, and 100 or more always does.
        float dice = Random.Range(0, 100);
        float frequency = _currentAILevel.MistakeFrequency;

        if (frequency > dice)
        {
            SetCanMakeMistake(true);
        }
        else
        {
            SetCanMakeMistake(false);
        }
    }

    private void SetCanMakeMistake(bool canMakeMistake)
    {
        if (canMakeMistake != _canMakeMistake)
        {
            _canMakeMistake = canMakeMistake;
        }
    }



    public override void ChangeMistakeFrequency(float value)
    {
    }

    /// <summary>
    /// Rebuilds only on a new level, through a VehicleBehaviourBuilder made for the owner.
    /// </summary>
    public override void ChangeAILevel(int level)
    {
        if (level != previousLevel)
        {
            VehicleBehaviourBuilder vehicleBuilder = new VehicleBehaviourBuilder(_owner);
            vehicleBuilder.SetupBehaviour(level);
            previousLevel = level;
        }
    }

    public override void SetAIBehaviour(AIBehaviour aIBehaviour)
    {
        currentBehaviour = aIBehaviour;
    }

    /// <summary>
    /// A non-null container of any other type throws at this cast.
    /// </summary>
    public override void SetAIProperties(object propertyContainer)
    {
        _currentAILevel = (VehicleAILevel)propertyContainer;

        SetSlowDownWeight(_currentAILevel.SlowDownWeight);
    }

    /// <summary>
    /// Entering wait mode zeroes the slow-down weight; leaving it sets no weight.
    /// </summary>
    public override void WaitForControlledPlayer(bool val)
    {
        if (isWaitForControlledPlayerModeOn != val)
        {
            isWaitForControlledPlayerModeOn = val;

            if (isWaitForControlledPlayerModeOn)
            {
                SetSlowDownWeight(0f);
            }
        }
    }

    public override bool PowerUpCanBeUsed()
    {
        if (!_owner.isDisconnected && !_owner.isFinished && _owner.HasPowerup() && !isWaitForControlledPlayerModeOn)
        {
            return true;
        }
        return false;
    }
}

/// <summary>
/// Per-level vehicle tuning passed through SetAIProperties; the constructor takes its nine floats
/// in the same order as the fields.
/// </summary>
public class VehicleAILevel
{
    public float AngleThresholdInAirFault;
    public float AngleTargetOnGroundFault;
    public float WheelRayLengthFault;

    /// <summary>
    /// Percent chance per roll of entering mistake mode, compared in ChangeMistakeState.
    /// </summary>
    public float MistakeFrequency;
    public float FalseAngleLowerLimit;
    public float FalseAngleUpperLimit;
    public float KeepGoodStateTime;
    public float KeepBadStateTime;
    public float SlowDownWeight;

    public VehicleAILevel(float angleThresholdInAirFault, float angleTargetOnGroundFault, float wheelRayLenghtFault, float mistakeFrequency, float falseAngleLowerLimit,
                          float falseAngleUpperLimit, float keepGoodStateTime, float keepBadStateTime, float slowDownWeight)
    {
        AngleThresholdInAirFault = angleThresholdInAirFault;
        AngleTargetOnGroundFault = angleTargetOnGroundFault;
        WheelRayLengthFault = wheelRayLenghtFault;
        MistakeFrequency = mistakeFrequency;
        FalseAngleLowerLimit = falseAngleLowerLimit;
        FalseAngleUpperLimit = falseAngleUpperLimit;
        KeepGoodStateTime = keepGoodStateTime;
        KeepBadStateTime = keepBadStateTime;
        SlowDownWeight = slowDownWeight;
    }
}
