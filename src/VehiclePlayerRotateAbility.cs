/*
 * Turns the vehicle body while a rotate button is held. The button handlers set a single rotation
 * state, and each fixed update of a living player applies a rotation step in that direction
 * through the rigidbody.
 */
using UnityEngine;

using Assets.BG_Library.BG.PUP.Scripts.VehPlayer;
public class VehiclePlayerRotateAbility : VehicleAbility
{
    private ERotationState _rotationState;
    public override void AbilityStart()
    {
        _rotationState = ERotationState.none;
    }



    public override void RotateLeftButtonDown()
    {
        _rotationState = ERotationState.left;
    }

    public override void RotateLeftButtonUp()
    {
        // Releasing either button clears the state, even if the other button is still held.
        _rotationState = ERotationState.none;
    }

    public override void RotateRightButtonDown()
    {
        _rotationState = ERotationState.right;
    }

    public override void RotateRightButtonUp()
    {
        _rotationState = ERotationState.none;
    }

    public override void AbilityFixedUpdate()
    {
        if (_player.IsAlive())
        {
            if (_rotationState == ERotationState.none)
            {
                return;
            }

            if (_rotationState == ERotationState.left)
            {
                // MoveRotation takes degrees for a 2D body, so the step is RotateCarTorque degrees
                // per second. For example, 200 with a 0.02 fixed step turns 4 degrees per update,
                // counterclockwise for left.
                _player.ObjectRigidbody.MoveRotation(_player.GetRotation() + _player.RotateCarTorque * Time.fixedDeltaTime);
            }
            else if (_rotationState == ERotationState.right)
            {
                _player.ObjectRigidbody.MoveRotation(_player.GetRotation() + -_player.RotateCarTorque * Time.fixedDeltaTime);
            }
        }
    }
}
