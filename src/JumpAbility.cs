using System;
using System.Collections;
using System.Collections.Generic;
using FunRaceSounds;
using UnityEngine;

/// <summary>
/// Handles local wall, ground and air jumps, and replays remote jumps from the count each message
/// carries.
/// </summary>
public class JumpAbility : PlayerAbility
{
    public float lastJumpTime = 0f;
    private float _lastWallTime = 0f;

    [SerializeField]
    private int jumpCount = 0;

    public float wallJumpTimer = 0.11f;
    private AbilityType abilityType;
    [SerializeField]
    private int maxJumpCount;

    public override void AbilityStart()
    {
        abilityType = AbilityType.runJump;
        jumpCount = 0;
        // This replaces any inspector value of wallJumpTimer each time the ability starts.
        wallJumpTimer = 0.11f;
    }

    public override void AbilityUpdate()
    {
        // Both timers count seconds since their last reset; lastJumpTime is zeroed on every jump.
        lastJumpTime += Time.deltaTime;
        _lastWallTime += Time.deltaTime;

        CheckForNearGround();
    }

    private void CheckForNearGround()
    {
        if (_player.CharacterMotionState == SpineAnimationTypes.falling)
        {
            if (_player.ObjectRigidbody.velocity.y < 0f)
            {
                // The ray reaches half the collider height plus one unit below the player, against
                // the layers in _player.lm.
                if (Physics2D.Raycast(transform.position, Vector2.down, _player.colliderHeight / 2 + 1f, (int)_player.lm).collider != null)
                {
                    _player.ChangeCharacterMotionState(SpineAnimationTypes.falling);
                }
            }
        }
    }

    public override void PlayerStateChanged()
    {

    }

    private void Jump()
    {
        // Wall climbing is checked first and does not raise jumpCount, so it never uses up air
        // jumps; it sends count 0.
        if (IsWallClimbing())
        {
            _player.ChangeCharacterMotionState(SpineAnimationTypes.climbing);
            _player.ObjectRigidbody.velocity = new Vector2(_player.ObjectRigidbody.velocity.x, 0f);
            _player.ObjectRigidbody.AddForce(new Vector2(0f, _player.GetJumpForce()));
            lastJumpTime = 0f;
            AudioController.Instance.PlaySound(SoundTypes.jump, _player.GetTransform().position);
            _player.SetOnGround(false);
            _player.SendJumpMessage(0);
        }
        else if (CanJump())
        {
            jumpCount++;
            float jumpForceMultiplier = 1;
            if (jumpCount == 1)
            {
                _player.AnimController.ChangeAnimationState(SpineAnimationTypes.jump);
                _player.SendJumpMessage(jumpCount);
            }
            else if (jumpCount == 2)
            {
                _player.AnimController.ChangeAnimationState(SpineAnimationTypes.doubleJump);
                _player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.dust, null));
                // The second jump uses 1.25 times the base force and the third 0.75 times, e.g.
                // 500 gives 625 and 375.
                jumpForceMultiplier = 1.25f;
                _player.SendJumpMessage(jumpCount);
            }
            else if(jumpCount == 3)
            {
                _player.AnimController.ChangeAnimationState(SpineAnimationTypes.doubleJump);
                _player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.dust, null));
                jumpForceMultiplier = .75f;
                _player.SendJumpMessage(jumpCount);
            }
            else
            {
                // can not jump, but still want to play animation
                _player.AnimController.ChangeAnimationState(SpineAnimationTypes.jump);
                // Past the third jump the full base force is used and remote players are told it
                // was a first jump.
                _player.SendJumpMessage(1);
            }
            // Vertical speed is zeroed so each jump gets the same lift whether the player was
            // rising or falling.
            _player.ObjectRigidbody.velocity = new Vector2(_player.ObjectRigidbody.velocity.x, 0f);
            _player.ObjectRigidbody.AddForce(new Vector2(0f, _player.GetJumpForce() * jumpForceMultiplier));
            _player.CanExecuteGroundCheck = false;
            lastJumpTime = 0f;
            AudioController.Instance.PlaySound(SoundTypes.jump, _player.GetTransform().position);
            _player.SetOnGround(false);
        }
        
    }

    private void RemoteJump(int jumpCount)
    {
        float jumpForceMultiplier = 1;
        // jumpCount comes from the remote message; 0, sent for wall climbs, and values above 3
        // fall through to the climb check or a plain jump.
        if (jumpCount == 1)
        {
            _player.ChangeCharacterMotionState(SpineAnimationTypes.jump);
        }
        else if (jumpCount == 2)
        {
            _player.ChangeCharacterMotionState(SpineAnimationTypes.doubleJump);
            _player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.dust, null));
            jumpForceMultiplier = 1.25f;
        }
        else if (jumpCount == 3)
        {
            _player.ChangeCharacterMotionState(SpineAnimationTypes.doubleJump);
            _player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.dust, null));
            jumpForceMultiplier = .75f;
        }
        else if (IsWallClimbing())
        {
            _player.ChangeCharacterMotionState(SpineAnimationTypes.climbing);
        }
        else
        {
            _player.ChangeCharacterMotionState(SpineAnimationTypes.jump);
        }
        _player.ObjectRigidbody.velocity = new Vector2(_player.ObjectRigidbody.velocity.x, 0f);
        _player.ObjectRigidbody.AddForce(new Vector2(0f, _player.GetJumpForce() * jumpForceMultiplier));
        _player.CanExecuteGroundCheck = false;
        lastJumpTime = 0f;
        AudioController.Instance.PlaySound(SoundTypes.jump, _player.GetTransform().position);
        _player.SetOnGround(false);
    }

    private IEnumerator DelayJump()
    {
        yield return new WaitForSeconds(0.1f);
        _player.ObjectRigidbody.AddForce(new Vector2(0f, _player.GetJumpForce()));
    }

    public override bool CanJump()
    {
        // Below the maximum, another jump only needs 0.11 s since the last; otherwise it needs 0.2
        // s, ground contact and at most two jumps so far.
        if (jumpCount < maxJumpCount && lastJumpTime > 0.11f)
            return true;

        if (lastJumpTime < 0.2f)
            return false;

        if (_player.NewGroundCheck() == false)
            return false;

        if (jumpCount > 2)
            return false;

        return true;
    }

    private bool IsWallClimbing()
    {
        // Wall climbing needs wallJumpTimer seconds since the last jump and something in front of
        // the player.
        if (lastJumpTime >= wallJumpTimer)
        {
            if (_player.FrontCheck())
            {
                return true;
            }
        }
        return false;
    }

    public override void UpButtonClicked(int jumpCount)
    {
        if (_player.CanControlOrAI())
            Jump();
        else
            RemoteJump(jumpCount);
    }

    public override void OnGround(bool isOnGround = true)
    {
        // Leaving the ground keeps the count; only landing resets it.
        if (isOnGround == false)
            return;

        jumpCount = 0;
    }

    public override void SetProperty(AbilityType ability, params object[] parameters)
    {
        if (ability == abilityType)
        {
            // parameters must hold the maximum jump count at index 0; a null array throws.
            maxJumpCount = Convert.ToInt32(parameters[0]);
        }
    }
}
