/*
 * Jump ability for the rope player. A jump needs at least 0.5 seconds since the last one and
 * ground under the player; it then clears vertical speed and applies a diagonal force scaled by
 * jump help and horizontal speed.
 */
using UnityEngine;

public class RopeJumpAbility : RopeAbility
{
    public float lastJumpTime;
    public float wallJumpTimer;
    private float _lastWallTime = 0f;
    public bool doubleJump = false;
    private int jumpCount = 0;

    public override void AbilityStart()
    {
        jumpCount = 0;
    }
    public override void AbilityUpdate()
    {
        // Both timers count up every update; only a jump resets lastJumpTime to zero.
        lastJumpTime += Time.deltaTime;
        _lastWallTime += Time.deltaTime;
    }

    public override void PlayerStateChanged()
    {
    }

    private void Jump()
    {
        if (CanJump())
        {
            jumpCount++;
            if (jumpCount == 2)
            {
            }

            // Jump help gives a multiplier of 1.5; without it, a horizontal speed above 7 cuts it
            // to 0.7, otherwise it stays 1.
            float jumpHelpAmplier = _player.jumpHelp ? 1.5f : 1f;

            if (!_player.jumpHelp)
            {
                if (_player.ObjectRigidbody.velocity.x > 7f)
                {
                    jumpHelpAmplier = 0.7f;
                }
            }

            _player.ObjectRigidbody.velocity = new Vector2(_player.ObjectRigidbody.velocity.x, 0);
            // The force is (F/2, F) × multiplier × mass; for example, F 10, multiplier 1 and mass
            // 2 give (10, 20).
            _player.ObjectRigidbody.AddForce(new Vector2(_player.GetJumpForce()/2, _player.GetJumpForce()) * jumpHelpAmplier *
                                             _player.ObjectRigidbody.mass);
            lastJumpTime = 0f;
            _player.AnimController.ChangeAnimationState(SpineAnimationTypes.jump);
            _player.SetJumpHelp(false);
            _player.SendJumpMessage();
        }
    }

    public override bool CanJump()
    {
        if (lastJumpTime < 0.5f)
        {
            return false;
        }

        if (!_player.NewGroundCheck())
        {
            return false;
        }

        return true;
    }

    public override void JumpButtonClick()
    {
        Jump();
    }

    public override void OnGround()
    {
        jumpCount = 0;
    }
}
