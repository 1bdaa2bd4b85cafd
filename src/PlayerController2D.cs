/*
 * Maps player input to a PlatformerMotor2D each frame: jump, dash, horizontal running, and ladder
 * climbing through the motor's freedom state. On entering that state it saves the motor's one-way
 * platform settings and turns them off. Once the motor leaves the state, Update restores them.
 * _restored guards both steps so each runs once per climb.
 */
using UnityEngine;

[RequireComponent(typeof(PlatformerMotor2D))]
public class PlayerController2D : MonoBehaviour {
private PlatformerMotor2D _motor;
	private bool _enableOneWayPlatforms;
	private bool _oneWayPlatformsAreWalls;
	/// <summary>
	/// True means nothing saved is waiting, so a restore before any save does nothing.
	/// </summary>
	private bool _restored = true;
	private int movement = 1;
	
	void Start()
	{
		_motor = GetComponent<PlatformerMotor2D>();
	}
	
	void FreedomStateSave(PlatformerMotor2D motor)
	{
		if (!_restored) {
			return;
		}
		_restored = false;
		// Reads _motor rather than the parameter.
		_enableOneWayPlatforms = _motor.enableOneWayPlatforms;
		_oneWayPlatformsAreWalls = _motor.oneWayPlatformsAreWalls;
	}
	
	void FreedomStateRestore(PlatformerMotor2D motor)
	{
		if (_restored) {
			return;
		}
		_restored = true;
		_motor.enableOneWayPlatforms = _enableOneWayPlatforms;
		_motor.oneWayPlatformsAreWalls = _oneWayPlatformsAreWalls;
	}
	
	void Update()
	{
		if (_motor.motorState != PlatformerMotor2D.MotorState.FreedomState) {
			FreedomStateRestore(_motor);
		}
		
		if (Input.GetButtonDown("Jump")) {
			_motor.Jump();
            _motor.DisableRestrictedArea();
		}
		
		_motor.jumpingHeld = Input.GetButton("Jump");
		
		if (_motor.motorState == PlatformerMotor2D.MotorState.FreedomState) {
        _motor.normalizedXMovement = Input.GetAxis("Horizontal");
        _motor.normalizedYMovement = Input.GetAxis("Vertical");
        // Returning here skips the dash check while climbing.
        return;
		} else {
			// Dead zone: a horizontal input under 0.5 in size stops running outside the freedom
			// state.
			if (Mathf.Abs(Input.GetAxis("Horizontal")) > 0.5f) {
				                 _motor.normalizedXMovement = Input.GetAxis("Horizontal");
			} else {
				 _motor.normalizedXMovement = 0;
			}
			
			if (Input.GetAxis("Vertical") != 0) {
				bool wantsToMoveUpwards = Input.GetAxis("Vertical") > 0;
								
				// Starts climbing only on a ladder and not when pushing past its end, such as up
				// in the Top zone or down in the Bottom zone.
				if (_motor.IsOnLadder() && !((wantsToMoveUpwards && _motor.ladderZone == PlatformerMotor2D.LadderZone.Top) || (!wantsToMoveUpwards && _motor.ladderZone == PlatformerMotor2D.LadderZone.Bottom))) {
					_motor.FreedomStateEnter();
                    _motor.EnableRestrictedArea();
					FreedomStateSave(_motor);
					_motor.enableOneWayPlatforms = false;
					_motor.oneWayPlatformsAreWalls = false;
                    _motor.normalizedXMovement = Input.GetAxis("Horizontal");
                    _motor.normalizedYMovement = Input.GetAxis("Vertical");
				}
			} else if (Input.GetAxis("Vertical") < -0.5f) {
				_motor.fallFast = false;
			}
		}
		
		if (Input.GetButtonDown("Fire1")){
			_motor.Dash();
		}
	}
}
