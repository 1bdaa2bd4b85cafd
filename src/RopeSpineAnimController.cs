/*
 * Switches the rope character's Spine animations on track 0 and scales their playback speed.
 * ChangeAnimationState maps each SpineAnimationTypes value to a configured animation name. It
 * starts looping states only when the current entry differs, so repeated per-frame calls don't
 * restart them, and queues follow-up loops after one-shot starts. A jump sets a short lock,
 * released by a coroutine, during which every state change is ignored. ChangeSkin swaps the skin
 * and reapplies the current animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class RopeSpineAnimController : BaseSpineAnimController
{
    [SpineAnimation] public string runAnimationName;
    [SpineAnimation] public string idleAnimationName;
    [SpineAnimation] public string jumpAnimationName;
    [SpineAnimation] public string jumpAirAnimationName;
    [SpineAnimation] public string fallAnimationName;
    [SpineAnimation] public string runToSlideAnimationName;
    [SpineAnimation] public string slideAnimationName;
    [SpineAnimation] public string slideToWalkAnimationName;
    [SpineAnimation] public string finishAnimationName;
    [SpineAnimation] public string climbAnimationName;
    [SpineAnimation] public string doubleJumpAnimationName;
    [SpineAnimation] public string swingAnimationName;
    [SpineAnimation] public string winAnimationName;
    [SpineAnimation] public string failAnimationName;
    [SpineAnimation] public string rollOverAnimationName;

    public override void ChangeAnimationState(object type)
    {
        if (dontChangeAnimType)
            return;

        // Before any animation has been set, idle is started so the name checks below have an
        // entry to compare.
        if (currentAnim == null) {
            currentAnim = spineAnimationState.SetAnimation(0, idleAnimationName, true);
       
        }
        
        // type must be a boxed SpineAnimationTypes; unboxing anything else throws.
        switch ((SpineAnimationTypes) type)
        {
            case SpineAnimationTypes.run:
                if (currentAnim.animation.Name != runAnimationName)
                {
                    currentAnim = spineAnimationState.SetAnimation(0, runAnimationName, true);
                }

                break;
            case SpineAnimationTypes.idle:
                if (currentAnim.animation.Name != idleAnimationName)
                {
                    currentAnim = spineAnimationState.SetAnimation(0, idleAnimationName, true);
                }

                break;
            case SpineAnimationTypes.jump:
                if (currentAnim.animation.name != jumpAnimationName)
                {
                    currentAnim = spineAnimationState.SetAnimation(0, jumpAnimationName, false);
                    // Where a follow-up is queued, currentAnim ends up on the queued entry. After
                    // a jump it names the air loop, so the next jump request differs from it and
                    // restarts the jump once the 0.1 second lock ends.
                    currentAnim = spineAnimationState.AddAnimation(0, jumpAirAnimationName, true, 0);
                    dontChangeAnimType = true;
                    StartCoroutine(ChangeAnimState());
                }

                break;
            case SpineAnimationTypes.falling:
                if (currentAnim.animation.name != fallAnimationName)
                {
                    currentAnim = spineAnimationState.SetAnimation(0, fallAnimationName, false);
                }

                break;
            case SpineAnimationTypes.doubleJump:
                if (currentAnim.animation.name != doubleJumpAnimationName)
                {
                    currentAnim = spineAnimationState.SetAnimation(0, doubleJumpAnimationName, false);
                    currentAnim = spineAnimationState.AddAnimation(0, jumpAirAnimationName, true, 0);
                }

                break;
            case SpineAnimationTypes.airFall:
                if (currentAnim.animation.name != jumpAirAnimationName)
                {
                    currentAnim = spineAnimationState.SetAnimation(0, jumpAirAnimationName, true);
                }

                break;
            case SpineAnimationTypes.slide:
                if (currentAnim.animation.name != slideAnimationName)
                {
                    // Plays run-to-slide and then loops slide; because currentAnim becomes the
                    // slide entry, repeated slide requests are ignored.
                    currentAnim = spineAnimationState.SetAnimation(0, runToSlideAnimationName, true);
                    currentAnim = spineAnimationState.AddAnimation(0, slideAnimationName, true, 0);
                }

                break;
            case SpineAnimationTypes.swing:
                if (currentAnim.animation.Name != swingAnimationName)
                {
                    currentAnim = spineAnimationState.SetAnimation(0, swingAnimationName, true);
                }

                break;
            // Finish, win, fail and roll-over have no name check, so every call restarts them.
            case SpineAnimationTypes.finish:
                currentAnim = spineAnimationState.SetAnimation(0, finishAnimationName, false);
                break;
            case SpineAnimationTypes.win:
                currentAnim = spineAnimationState.SetAnimation(0, winAnimationName, true);
                break;
            case SpineAnimationTypes.fail:
                currentAnim = spineAnimationState.SetAnimation(0, failAnimationName, true);
                break;
            case SpineAnimationTypes.rollOver:
                currentAnim = spineAnimationState.SetAnimation(0, rollOverAnimationName, false);
                currentAnim = spineAnimationState.AddAnimation(0, jumpAirAnimationName, true, 0);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Releases the jump lock after 0.1 seconds; until then ChangeAnimationState returns
    /// immediately.
    /// </summary>
    IEnumerator ChangeAnimState()
    {
        yield return new WaitForSeconds(0.1f);
        dontChangeAnimType = false;
    }

    public override void ChangeAnimationSpeed(float speed)
    {

        // Ignored until some animation is set. The run animation plays 1.3 times faster than
        // requested, so the run ability's 0.95 becomes about 1.24.
        if (currentAnim != null)
        {
            if (currentAnim.animation.name == runAnimationName)
                speed *= 1.3f;
            
            currentAnim.timeScale = speed;
        }
    }

    public override void ChangeSkin(int index, int level)
    {

        string skinName =CharacterManager.Instance.GetCharacterSkinName(index, level);

        skeletonAnimation.skeleton.SetSkin(skinName);
        // Resets slots to the setup pose so attachments come from the new skin, then applies the
        // current animation state so the pose matches at once.
        skeletonAnimation.skeleton.SetSlotsToSetupPose();
        skeletonAnimation.AnimationState.Apply(skeletonAnimation.skeleton);
    }
}
