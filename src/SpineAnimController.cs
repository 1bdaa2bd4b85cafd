/*
 * Drives a Spine character's animation on track 0 from gameplay states. ChangeAnimationState maps
 * each SpineAnimationTypes value to an animation name set in the inspector. Most states restart
 * only when a different animation is current, and jump, double jump and slide queue a looping
 * follow-up. Jump and jetpack set a lock that makes later requests do nothing for 0.1 seconds.
 * Speed changes scale the current entry, and ChangeSkin swaps the skin by character index and
 * level and then re-poses the skeleton.
 */
using System.Collections;
using UnityEngine;
using Spine.Unity;
using Spine;

public class SpineAnimController : BaseSpineAnimController {


    /// <summary>
    /// Each field holds an animation name picked in the inspector from the skeleton's animations.
    /// </summary>
    [SpineAnimation]
    public string runAnimationName, idleAnimationName, jumpAnimationName, jumpAirAnimationName, fallAnimationName
        , runToSlideAnimationName, slideAnimationName, slideToWalkAnimationName, finishAnimationName, climbAnimationName
        , doubleJumpAnimationName, thunderDieAnimationName, jetpackAnimationName,winAnimationName,failAnimationName;
    
    public override void ChangeAnimationState(object type)
    {

        // While the jump or jetpack lock is set, every request is ignored, including win and fail.
        if (dontChangeAnimType)
            return;

        // The first call starts a looping idle, so the name checks below always have an entry to
        // read.
        if (currentAnim == null)
            currentAnim = spineAnimationState.SetAnimation(0, idleAnimationName, true);

        switch ((SpineAnimationTypes)type)
        {

            case SpineAnimationTypes.run:
                // The name check keeps a repeated request from restarting a looping animation at
                // its first frame.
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
                    // currentAnim now points at the queued air loop even while the jump still
                    // plays, so later name checks compare against the air loop.
                    currentAnim = spineAnimationState.AddAnimation(0, jumpAirAnimationName, true, 0);
                    // The lock stops other requests from replacing the jump until ChangeAnimState
                    // clears it 0.1 seconds later.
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
                    currentAnim = spineAnimationState.SetAnimation(0, jumpAirAnimationName, false);
                }
                break;

            case SpineAnimationTypes.climbing:
                // A climb that has completed is played again, while a climb still in progress is
                // left alone.
                if (currentAnim.animation.name == climbAnimationName && currentAnim.IsComplete)
                {
                    currentAnim = spineAnimationState.SetAnimation(0, climbAnimationName, false);                   
                }
                else if(currentAnim.animation.name != climbAnimationName)
                {
                    currentAnim = spineAnimationState.SetAnimation(0, climbAnimationName, false);
                }
                    break;

            case SpineAnimationTypes.slide:
                if (currentAnim.animation.name != slideAnimationName) {
                    // The transition clip plays first, and the looping slide is queued to follow
                    // it.
                    currentAnim = spineAnimationState.SetAnimation(0, runToSlideAnimationName, true);
                    currentAnim = spineAnimationState.AddAnimation(0, slideAnimationName, true, 0);
                }
                break;
            case SpineAnimationTypes.thunderDie:
                    // The states from here to the end have no name check, so every request
                    // restarts them.
                    currentAnim = spineAnimationState.SetAnimation(0, thunderDieAnimationName, true);
                break;
            case SpineAnimationTypes.jetpack:
                    currentAnim = spineAnimationState.SetAnimation(0, jetpackAnimationName, false);
                // Jetpack takes the same 0.1-second lock as jump.
                dontChangeAnimType = true;
                StartCoroutine(ChangeAnimState());
                    break;

            case SpineAnimationTypes.finish:
                currentAnim = spineAnimationState.SetAnimation(0, finishAnimationName, false);
                break;
            case SpineAnimationTypes.win:
                currentAnim = spineAnimationState.SetAnimation(0, winAnimationName, true);
                break;
            case SpineAnimationTypes.fail:
                currentAnim = spineAnimationState.SetAnimation(0, failAnimationName, true);
                break;
            default:
                break;
        }


    }

    IEnumerator ChangeAnimState()
    {
        // If locks overlap, the first coroutine to finish clears the shared flag.
        yield return new WaitForSeconds(0.1f);
        dontChangeAnimType = false;
    }

    public override void ChangeAnimationSpeed(float speed)
    {
        // Nothing happens before an animation entry exists.
        if (currentAnim != null)
        {

            if (currentAnim.animation.name == runAnimationName)
            {
                // For example, speed 1 on the run animation gives a timeScale of 1.3; other
                // animations use the speed as is.
                speed *= 1.3f;
            }

            
            currentAnim.timeScale = speed;
        }
    }

    public override void ChangeSkin(int index,int level)
    {

        string skinName = CharacterManager.Instance.GetCharacterSkinName(index,level);


        skeletonAnimation.skeleton.SetSkin(skinName);
        // Resetting the slots clears attachments from the old skin, and applying the state
        // re-poses the skeleton with the new skin straight away.
        skeletonAnimation.skeleton.SetSlotsToSetupPose();
        skeletonAnimation.AnimationState.Apply(skeletonAnimation.skeleton);
    }

}
