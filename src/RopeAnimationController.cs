/*
 * Maps rope player states onto the Animator's IsSwinging, IsRunning and isFinish bool parameters,
 * with the finish state pulsed by a coroutine.
 */
using System.Collections;
using UnityEngine;

public class RopeAnimationController : MonoBehaviour
{
    public SpriteRenderer PlayerIdleSpriteRenderer;
    public Sprite NormalSprite, RollSprite;
    public Animator AnimationController;
    /// <summary>
    /// Swing and run set their own flag to stateValue and clear the other flag; idle and finish
    /// clear both.
    /// </summary>
    public void ChangeAnimationState(RopePlayerAnimationState state,bool stateValue)
    {
        switch (state)
        {
            case RopePlayerAnimationState.idle:
                AnimationController.SetBool("IsSwinging",false);
                AnimationController.SetBool("IsRunning",false);
                break;
            case RopePlayerAnimationState.swing:
                AnimationController.SetBool("IsSwinging",stateValue);
                AnimationController.SetBool("IsRunning",false);
                break;
            case RopePlayerAnimationState.run:
                AnimationController.SetBool("IsSwinging",false);
                AnimationController.SetBool("IsRunning",stateValue);
                break;
            // Falling leaves every Animator parameter as it was.
            case RopePlayerAnimationState.falling:
                break;
            case RopePlayerAnimationState.finish:
                AnimationController.SetBool("IsRunning",false);
                AnimationController.SetBool("IsSwinging",false);
                StartCoroutine(OpenCloseState("isFinish"));
                break;
        }
    }

    /// <summary>
    /// Holds isFinish true until the end of the frame and then resets it, so the Animator sees a
    /// one-frame pulse; parameter names are case-sensitive and must match the controller.
    /// </summary>
    IEnumerator OpenCloseState(string stateName)
    {
        AnimationController.SetBool(stateName,true);
        yield return new WaitForEndOfFrame();
        AnimationController.SetBool(stateName,false);
    }
}
