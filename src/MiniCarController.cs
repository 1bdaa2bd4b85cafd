using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives two WheelJoint2D motors from a simple engine and gearbox model. Tuning values are copied
/// once from the VehicleModel fields in Awake.
/// </summary>
public class MiniCarController : VehicleModel
{
    public bool IsControlling;
    public LayerMask Lm;
    public WheelJoint2D frontwheel;
    public WheelJoint2D backwheel;
    public bool TractionFront = true;
    public bool TractionBack = true;
    public Wheel FrontWheelData;
    public Wheel RearWheelData;
    private JointMotor2D motorFront;
    private JointMotor2D motorBack;
    public float carRotationSpeed;
    public int _rotationDirection;

    [SerializeField] private bool _isGrounded;
    [SerializeField] private Transform _transform;
    private Rigidbody2D _rigidbody2d;

    public bool _isBackGassDown;
    public bool _isForwardGassDown;

    private float[] _gearRatioArray;
    [SerializeField] private int _currentGear;
    private float _differentialRatio;
    [SerializeField] private List<float> _gearEngineRPMTable;
    private float _grip;
    private float _suspension;
    private float _mass;

    private float angularVelocityLimit;

    /// <summary>
    /// This fraction of gearbox output torque reaches the wheels, so 0.75 drops 25%.
    /// </summary>
    private const float TransmissionEfficiency = 0.75f;
    /// <summary>
    /// This is a forward speed in units per second. Above it, input opposite to the motion counts
    /// as braking rather than driving the other way.
    /// </summary>
    private const float BrakeVelocityThreshold = 3f;
    private const float InitialAngularVelocityLimit = 1f;
    private const float AngularVelocityIncreasePerFrame = 0.01f;
    private const float MaxAngularVelocityLimit = 3f;
    private const float AirFrictionPerKg = 0.0025f;
    private const float NitroTorqueFactor = 3f;
    private const float RocketBoostPerKg = 13f;
    /// <summary>
    /// This is the wheel rim speed gap at which all drive torque goes to the slower wheel.
    /// </summary>
    private const float MaxWheelLinearVelocityDifference = 2f;
    private const float MinimumAirTime = .5f;

    private float _idleRPM;
    private float _redlineRPM;
    private float _engineTorque;
    private float _engineBrakingTorqueAtWheels;
    
    private float _rearWheelBrakingTorque;
    private float _frontWheelBrakingTorque;

    private float _downShiftRPM;
    private float _upShiftRPM;

    private float _rotateCarTorque;

    private float _engineTorquePenaltyFactor;
    private float _speedOfMaxEngineTorquePenalty;

    /// <summary>
    /// This default is replaced by rearWheelRadiusData in SetupEngine.
    /// </summary>
    private float rearWheelRadius = 0.46f;
    private float frontWheelRadius = 0.46f;

    public ECarInput carInput;
    private ECarInput prevInput;
    #region Public Attributes

    public bool IsGrounded
    {
        get { return _isGrounded; }
        set
        {
            if (value != _isGrounded)
            {
                _isGrounded = value;
            }
        }
    }
    
    public int CurrentGear
    {
        get { return _currentGear; }
        set
        {
            if (_currentGear != value)
            {
                _currentGear = value;
            }
        }
    }

    public float DifferentialRatio
    {
        get { return _differentialRatio; }
        set { _differentialRatio = value; }
    }

    /// <summary>
    /// Each set builds a new material and applies it to both wheel colliders at once.
    /// </summary>
    public float Grip
    {
        get { return _grip; }
        set
        {
            _grip = value;
            UpdateWheelGrip();
        }
    }

    public float Suspension
    {
        get { return _suspension; }
        set
        {
            _suspension = value;
            UpdateSuspension();
        }
    }

    /// <summary>
    /// Setting this writes to the rigidbody, so _rigidbody2d must already be assigned.
    /// </summary>
    public float Mass
    {
        get { return _mass; }
        set
        {
            _mass = value;
            UpdateMass();
        }
    }

    public bool IsBraking { get; private set; }
    public bool Handbrake { get; private set; }
    public bool NitroEnabled { get; private set; }

    #region Inspector Settings Requirements

    public float IdleRPM
    {
        get { return _idleRPM; }
        set { _idleRPM = value; }
    }

    public float RedlineRPM
    {
        get { return _redlineRPM; }
        set { _redlineRPM = value; }
    }

    public float EngineTorque
    {
        get { return _engineTorque; }
        set { _engineTorque = value; }
    }

    public float EngineBrakingTorqueAtWheels
    {
        get { return _engineBrakingTorqueAtWheels; }
        set { _engineBrakingTorqueAtWheels = value; }
    }

    public float RearWheelBrakingTorque
    {
        get { return _rearWheelBrakingTorque; }
        set { _rearWheelBrakingTorque = value; }
    }

    public float FrontWheelBrakingTorque
    {
        get { return _frontWheelBrakingTorque; }
        set { _frontWheelBrakingTorque = value; }
    }

    public float DownshiftRPM
    {
        get { return _downShiftRPM; }
        set { _downShiftRPM = value; }
    }

    public float UpshiftRPM
    {
        get { return _upShiftRPM; }
        set { _upShiftRPM = value; }
    }

    public float RotateCarTorque
    {
        get { return _rotateCarTorque; }
        set { _rotateCarTorque = value; }
    }
    

    public float EngineTorquePenaltyFactor
    {
        get { return _engineTorquePenaltyFactor; }
        set { _engineTorquePenaltyFactor = value; }
    }

    public float SpeedOfMaxEngineTorquePenalty
    {
        get { return _speedOfMaxEngineTorquePenalty; }
        set { _speedOfMaxEngineTorquePenalty = value; }
    }
    #endregion

    #endregion

    private List<Wheel> _wheels;

    /// <summary>
    /// The rigidbody is fetched before SetupEngine because the Mass setter writes to it. The Grip
    /// and Suspension setters use the wheel joints.
    /// </summary>
    private void Awake()
    {
        _transform = GetComponent<Transform>();
        _rigidbody2d = GetComponent<Rigidbody2D>();

        _wheels = new List<Wheel>();

        _wheels.Add(FrontWheelData);
        _wheels.Add(RearWheelData);

        SetupEngine();

        // centerOfMass is read in the body's local space. This value is the body's own origin,
        // lowered by 0.1 on y.
        _rigidbody2d.centerOfMass = new Vector2(0, -.1f);
    }

    #region Car Setup

    /// <summary>
    /// GearRatioDataArray is an array, so the same array is kept and SetGearRatio also changes the
    /// VehicleModel data.
    /// </summary>
    private void SetupEngine()
    {
        // Inspector Variablesına verileri ata
        
        IdleRPM = IdleRPMData;
        RedlineRPM = RedlineRPMData;
        EngineTorque = EngineTorqueData;
        EngineBrakingTorqueAtWheels = EngineBrakingTorqueAtWheelsData;
        RearWheelBrakingTorque = RearWheelBrakingTorqueData;
        FrontWheelBrakingTorque =  FrontWheelBrakingTorqueData;

        DownshiftRPM = DownshiftRPMData;
        UpshiftRPM =  UpshiftRPMData;
        RotateCarTorque = RotateCarTorqueData;

        EngineTorquePenaltyFactor = EngineTorquePenaltyFactorData;
        SpeedOfMaxEngineTorquePenalty = SpeedOfMaxEngineTorquePenaltyData;
        
        _differentialRatio = DifferentialRatioData;

        Grip = GripData;
        Suspension = SuspensionData;
        Mass = MassData;

        rearWheelRadius = rearWheelRadiusData;
        frontWheelRadius = frontWheelRadiusData;

        _gearRatioArray = GearRatioDataArray;
    }
    #endregion EngineSetup
    
    /// <summary>
    /// Gravity is reduced to 0.8 while nothing is under the body, which softens falls.
    /// </summary>
    private void FixedUpdate()
    {
        if (CheckGrounded())
        {
            _rigidbody2d.gravityScale = 1f;
        }
        else
        {
            _rigidbody2d.gravityScale = 0.8f;
        }
    }

    bool CheckGrounded()
    {
        // This checks 1.5 units straight down in world space, ignoring the car's tilt. Only layers
        // in Lm count.
        RaycastHit2D hit = Physics2D.Linecast(_transform.position, _transform.position - new Vector3(0, 1.5f, 0), Lm);
        Debug.DrawLine(_transform.position, _transform.position - new Vector3(0, 1.5f, 0), Color.red);
        if (hit.collider)
        {
            IsGrounded = true;
        }
        else
        {
            IsGrounded = false;
        }
        return IsGrounded;
    }

    /// <summary>
    /// The gear and braking state are computed first because UpdateMotors reads both.
    /// </summary>
    void Update()
    {
        // Update gearing
        CheckGear();

        UpdateIsBraking();

        UpdateMotors();
    }

    /// <summary>
    /// Input is checked in priority order: no input coasts on engine braking, then braking uses the
    /// wheel brake torques, otherwise the engine drives.
    /// </summary>
    private void UpdateMotors()
    {
        ECarInput input = carInput;
        if (!IsTouchingGroundWithWheels())
        {
            if (input == prevInput)
            {
                angularVelocityLimit = Mathf.Min(angularVelocityLimit + AngularVelocityIncreasePerFrame, MaxAngularVelocityLimit);
            }
            else
            {
                angularVelocityLimit = InitialAngularVelocityLimit;
            }
            var currentAngularVelocity = _rigidbody2d.angularVelocity * Mathf.Deg2Rad;
        }
        else
        {
            angularVelocityLimit = InitialAngularVelocityLimit;
        }


        float jointSpeed, rearWheelMaxMotorTorque, frontWheelMaxMotorTorque;
        // Motors target zero speed here, so EngineBrakingTorqueAtWheels acts as a drag on the
        // wheels.
        if (input == ECarInput.None && !Handbrake)
        {
            jointSpeed = 0;
            frontWheelMaxMotorTorque = rearWheelMaxMotorTorque = EngineBrakingTorqueAtWheels;
        }
        else if (IsBraking)
        {
            jointSpeed = 0;
            rearWheelMaxMotorTorque = RearWheelBrakingTorque;
            frontWheelMaxMotorTorque = FrontWheelBrakingTorque;
        }
        else
        {
            // This is the wheel speed at redline in the current gear, negated. Example: 6000 rpm
            // is 628.3 rad/s; divided by ratio 3 × differential 3.5 it gives −59.8 rad/s.
            jointSpeed = -WheelAngularVelocityForEngineRPM(RedlineRPM, CurrentGear);
            var rearWheelLinearVel = CalculateLinearVelocityForTorquePenalty(RearWheelData.GetRigidbody2D(), rearWheelRadius);
            var frontWheelLinearVel = CalculateLinearVelocityForTorquePenalty(FrontWheelData.GetRigidbody2D(), frontWheelRadius);
            CalculateWheelSplit(out var frontWheelSplit, out var rearWheelSplit, rearWheelLinearVel, frontWheelLinearVel);
            var lesserLinearVelocity = Mathf.Min(rearWheelLinearVel, frontWheelLinearVel);
            // The penalty grows linearly with the slower wheel's rim speed up to
            // SpeedOfMaxEngineTorquePenalty, which must be non-zero. Example: factor 0.6, cap 20,
            // speed 10 gives 0.3, so 70% of torque remains.
            var engineTorquePenalty = EngineTorquePenaltyFactor * Mathf.Min(SpeedOfMaxEngineTorquePenalty, lesserLinearVelocity) / SpeedOfMaxEngineTorquePenalty;
            var wheelTorque = (1 - engineTorquePenalty) * WheelTorque();
            // WheelTorque carries the gear ratio's sign and jointSpeed carries the opposite sign.
            // This flip keeps maxMotorTorque positive for either sign, as long as engine torque is
            // positive and the penalty is below 1.
            var driveDirection = jointSpeed < 0 ? 1 : -1;
            rearWheelMaxMotorTorque = wheelTorque * rearWheelSplit * driveDirection;
            frontWheelMaxMotorTorque = wheelTorque * frontWheelSplit * driveDirection;
        }

        // JointMotor2D is a struct. Copy it, change it and assign it back, or the change is lost.
        var rearWheelMotor = backwheel.motor;
        rearWheelMotor.maxMotorTorque = rearWheelMaxMotorTorque;
        // Joint motor speed is in degrees per second.
        rearWheelMotor.motorSpeed = jointSpeed * Mathf.Rad2Deg;
        backwheel.motor = rearWheelMotor;
        var frontWheelMotor = frontwheel.motor;
        frontWheelMotor.maxMotorTorque = frontWheelMaxMotorTorque;
        frontWheelMotor.motorSpeed = jointSpeed * Mathf.Rad2Deg;
        frontwheel.motor = frontWheelMotor;

        prevInput = input;
    }

    private float WheelAngularVelocityForEngineRPM(float rpm, int gear)
    {
        // RPM to rad/s is ×2π/60, so 6000 rpm is about 628.3 rad/s.
        var angularVelocity = rpm * 2 * Mathf.PI / 60.0f;
        return WheelAngularVelocityForEngineAngularVelocity(angularVelocity, gear);
    }

    private float WheelAngularVelocityForEngineAngularVelocity(float angularVelocity, int gear)
    {
        // The gear must index _gearRatioArray. A zero ratio or differential divides by zero.
        return angularVelocity / (_gearRatioArray[gear] * DifferentialRatio);
    }

    private float CalculateLinearVelocityForTorquePenalty(Rigidbody2D rigidbody, float wheelRadius)
    {
        var wheelAngularVelocity = rigidbody.angularVelocity * Mathf.Deg2Rad; // Degrees per second to radians per second
        // Rim speed is r·ω and is made absolute, so spin direction is ignored. Example: 0.46 × 10
        // rad/s gives 4.6.
        return Mathf.Abs(wheelRadius * wheelAngularVelocity);
    }

    /// <summary>
    /// The slower wheel gets the larger share and the shares sum to 1. Example: a gap of 1 gives
    /// 0.75 and 0.25, and a gap of 2 or more gives 1 and 0. Note that the rear speed comes before
    /// the front speed in the parameters.
    /// </summary>
    private void CalculateWheelSplit(out float frontWheelSplit, out float rearWheelSplit, float rearWheelLinearVel, float frontWheelLinearVel)
    {
        if (frontWheelLinearVel > rearWheelLinearVel)
        {
            rearWheelSplit = 0.5f + 0.5f * Mathf.Min(MaxWheelLinearVelocityDifference, frontWheelLinearVel - rearWheelLinearVel) / MaxWheelLinearVelocityDifference;
            frontWheelSplit = 1f - rearWheelSplit;
        }
        else if (rearWheelLinearVel > frontWheelLinearVel)
        {
            frontWheelSplit = 0.5f + 0.5f * Mathf.Min(MaxWheelLinearVelocityDifference, rearWheelLinearVel - frontWheelLinearVel) / MaxWheelLinearVelocityDifference;
            rearWheelSplit = 1f - frontWheelSplit;
        }
        else
        {
            frontWheelSplit = .5f;
            rearWheelSplit = .5f;
        }
    }

    private float WheelTorque()
    {
        // Example: 100 × ratio 3 × differential 3.5 × 0.75 gives 787.5 at the wheels.
        return EffectiveEngineTorque() * _gearRatioArray[CurrentGear] * DifferentialRatio * TransmissionEfficiency;
    }

    private float EffectiveEngineTorque()
    {
        var engineTorque = EngineTorque;
        if (NitroEnabled)
        {
            engineTorque *= NitroTorqueFactor;
        }
        return engineTorque;
    }

    private void UpdateIsBraking()
    {
        if (Handbrake)
        {
            // The handbrake counts as braking whatever the speed or input.
            IsBraking = true;
            return;
        }
        // GetVector turns the world velocity into the body's local axes, so x is speed along the
        // car even on a slope.
        var forwardVelocity = _rigidbody2d.GetVector(_rigidbody2d.velocity).x;
        IsBraking = (forwardVelocity < -BrakeVelocityThreshold && carInput == ECarInput.Right)
                    || (forwardVelocity > BrakeVelocityThreshold && carInput == ECarInput.Left);
    }

    private void UpdateEngineRPMTable()
    {
        if (_gearEngineRPMTable.Count < 1)
        {
            _gearEngineRPMTable.Add(0);
        }

        var engineRPM = GetEngineRPM();

        if (!_gearEngineRPMTable.Contains(engineRPM)
            && _gearEngineRPMTable[_gearEngineRPMTable.Count - 1] < engineRPM
            && _gearEngineRPMTable.Count < _gearRatioArray.Length)
        {
            _gearEngineRPMTable.Add(GetEngineRPM());
        }
    }

    private void UpdateBackSpeed()
    {
        
    }

    /// <summary>
    /// Both wheels share one new material, which keeps the front wheel collider's current
    /// bounciness. Each connected body needs a CircleCollider2D.
    /// </summary>
    private void UpdateWheelGrip()
    {
        var material = new PhysicsMaterial2D();

        material.friction = _grip;
        material.bounciness = frontwheel.connectedBody.GetComponent<CircleCollider2D>().bounciness;

        frontwheel.connectedBody.GetComponent<CircleCollider2D>().sharedMaterial = material;
        backwheel.connectedBody.GetComponent<CircleCollider2D>().sharedMaterial = material;
    }

    private void UpdateSuspension()
    {
        JointSuspension2D newSuspensionData = new JointSuspension2D();
        // The angle of 90 degrees sets the axis of travel. Damping is fixed at 0.5 and only the
        // frequency follows Suspension, with the same values on both wheels.
        newSuspensionData.angle = 90;
        newSuspensionData.dampingRatio = .5f;
        newSuspensionData.frequency = _suspension;
        frontwheel.suspension = newSuspensionData;
        backwheel.suspension = newSuspensionData;
    }

    public void IncreaseEnginePower()
    {
        UpdateEnginePower();
    }
    public void DecreaseEnginePower()
    {
        UpdateEnginePower();
    }

    private void UpdateEnginePower()
    {
    }

    private void UpdateMass()
    {
        _rigidbody2d.mass = _mass;
    }

    private void ResetMotor()
    {
        motorFront.motorSpeed = 0;
        motorFront.maxMotorTorque = 0;
        frontwheel.motor = motorFront;
        backwheel.motor = motorFront;
    }

    /// <summary>
    /// RPM is derived from the rear wheel only and made absolute. Example: 59.8 rad/s × 3 × 3.5 ×
    /// 60/2π gives about 6000.
    /// </summary>
    public float GetEngineRPM()
    {
        var rearWheelAngularVelocity = RearWheelData.GetRigidbody2D().angularVelocity * Mathf.Deg2Rad;
        return Mathf.Abs(rearWheelAngularVelocity * _gearRatioArray[CurrentGear] * DifferentialRatio * 60 / (2 * Mathf.PI));
    }

    public float GetEngineRPM(int gear)
    {
        var rearWheelAngularVelocity = RearWheelData.GetRigidbody2D().angularVelocity * Mathf.Deg2Rad;
        return Mathf.Abs(rearWheelAngularVelocity * _gearRatioArray[gear] * DifferentialRatio * 60 / (2 * Mathf.PI));
    }

    private void GuessGearThroughRPM()
    {
        float engineRPM = GetEngineRPM();
        for (int i = 1; i < _gearEngineRPMTable.Count - 1; i++)
        {
            if (_gearEngineRPMTable[i - 1] < engineRPM && _gearEngineRPMTable[i] > engineRPM)
            {
                CurrentGear = i - 1;
            }
        }
    }

    /// <summary>
    /// Gears only change while a wheel touches ground, and by at most one step per frame. Upshifts
    /// reach gear 5, so _gearRatioArray needs at least six entries.
    /// </summary>
    private void CheckGear()
    {
        if (!IsTouchingGroundWithWheels())
        {
            return;
        }
        var engineRPM = GetEngineRPM();
        // Left in gear 1 is braking while moving forward faster than 3 units/s, so the switch to
        // gear 0 waits until the car has slowed.
        if (CurrentGear == 1 && carInput == ECarInput.Left && !IsBraking)
        {
            CurrentGear = 0;
        }
        else if (CurrentGear == 0 && carInput == ECarInput.Right && !IsBraking)
        {
            CurrentGear = 1;
        }
        else if (engineRPM > UpshiftRPM && CurrentGear < 5 && CurrentGear > 0)
        {
            CurrentGear += 1;
        }
        else if (engineRPM < DownshiftRPM && CurrentGear > 1)
        {
            CurrentGear -= 1;
        }
    }
    /// <summary>
    /// This is true if either the front or the rear wheel reports ground.
    /// </summary>
    private bool IsTouchingGroundWithWheels()
    {
        var isTouchingGround = false;
        foreach (Wheel wheel in _wheels)
        {
            if (wheel.CheckGround())
                isTouchingGround = true;
        }
        return isTouchingGround;
    }
    public void SetGearRatio(int gearIndex, float gearRatio)
    {
        // An index outside the array throws IndexOutOfRangeException.
        _gearRatioArray[gearIndex] = gearRatio;
    }

    public float GetGearRatio(int gearIndex)
    {
        return _gearRatioArray[gearIndex];
    }
}
