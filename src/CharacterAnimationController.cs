/*
 * Turns PlayerAnimationState requests into Animator bool parameters and swaps the sprite between a
 * normal look and a rolled look. Some states hold a bool as stateValue says. One-shot states
 * switch a bool on for a single frame through a coroutine.
 */
using UnityEngine;
using System.Collections;

public class CharacterAnimationController : MonoBehaviour
{

    SpriteRenderer _sprite;
    public Sprite normalSprite;
    public Sprite rollSprite;

    public Animator AnimationController;
    [SerializeField]
    PlayerAnimationState _animationState;
    public PlayerAnimationState AnimationState
    {
        get { return _animationState; }
        set { _animationState = value; }
    }


    public void ChangeAnimatorState(PlayerAnimationState state, bool stateValue)
    {
        switch (state)
        {
            case PlayerAnimationState.idle:
            // default shares the idle branch, so any unlisted state resets run, slide and jump but
            // leaves falling and double jump alone.
            default:
                AnimationController.SetBool("isRun", false);
                AnimationController.SetBool("isSliding", false);
                AnimationController.SetBool("isJumping", false);
                break;

            case PlayerAnimationState.jump:
                AnimationController.SetBool("isRun", false);
                AnimationController.SetBool("isFalling", false);
                AnimationController.SetBool("isJumping", stateValue);
                break;

            case PlayerAnimationState.run:
                AnimationController.SetBool("isRun", stateValue);
                break;

            case PlayerAnimationState.slide:
                // isSlideToRun is always the opposite of isSliding, so ending a slide raises the
                // slide-to-run flag.
                AnimationController.SetBool("isSlideToRun", !stateValue);
                AnimationController.SetBool("isSliding", stateValue);
                break;

            case PlayerAnimationState.thunderDie:
                StartCoroutine(OpenCloseState("isThunderDie"));
                break;

            case PlayerAnimationState.falling:
                AnimationController.SetBool("isRun", false);
                // Only entering the fall clears jump and double jump. A false stateValue just
                // clears isFalling and isRun.
                if (stateValue)
                {
                    AnimationController.SetBool("isJumping", false);
                    AnimationController.SetBool("isDoubleJump", false);
                }
                AnimationController.SetBool("isFalling", stateValue);
                break;

            case PlayerAnimationState.finish:
                AnimationController.SetBool("isRun", false);
                StartCoroutine(OpenCloseState("isFinish"));
                break;

            case PlayerAnimationState.climbing:
                AnimationController.SetBool("isRun", false);
                StartCoroutine(OpenCloseState("isClimbing"));
                break;
            // isDoubleJump is set true whatever stateValue is. stateValue only decides whether
            // falling and jumping are cleared.
            case PlayerAnimationState.doubleJump:
                AnimationController.SetBool("isRun", false);
                AnimationController.SetBool("isDoubleJump", true);
                if (stateValue)
                {
                    AnimationController.SetBool("isFalling", false);
                    AnimationController.SetBool("isJumping", false);
                }

                break;
            case PlayerAnimationState.onGround:

                break;
        }
    }

    IEnumerator OpenCloseState(string stateName)
    {
        AnimationController.SetBool(stateName, true);
        // The bool stays true until the end of this frame, then drops so the same state can fire
        // again. thunderDie, finish and climbing use this pulse and ignore stateValue.
        yield return new WaitForEndOfFrame();
        AnimationController.SetBool(stateName, false);

    }

    void Start()
    {
        // SetRoll and SetNormalPosition use this renderer, so they only work after Start has run.
        _sprite = GetComponent<SpriteRenderer>();
    }

    public void SetRoll()
    {
        // The roll look flips the sprite vertically and the normal look flips it horizontally.
        // Each call sets both flags, so switching back leaves no flip from the other look.
        _sprite.sprite = rollSprite;
        _sprite.flipX = false;
        _sprite.flipY = true;
    }

    public void SetNormalPosition()
    {
        _sprite.sprite = normalSprite;
        _sprite.flipX = true;
        _sprite.flipY = false;
    }
}
