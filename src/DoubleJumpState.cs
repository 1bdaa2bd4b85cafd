/*
 * Performs a double jump: two up presses about 0.3 seconds apart. It returns to the normal state
 * as soon as the player is on the ground or something is in front.
 */
using UnityEngine;

public class DoubleJumpState : IState
{
    private RunAI ai;
    private float stateTime = 0;
    private float exitTime = 0;

    private bool canTransitionToAnyState = false;

    public DoubleJumpState(RunAI ai)
    {
        this.ai = ai;
    }

    public RunAIState State => RunAIState.DoubleJump;

    public void MyUpdate()
    {
        stateTime += Time.deltaTime;

        // stateTime also serves as a phase marker. Setting it to 10 after the first press and to
        // 20 after the second keeps each press to a single frame, and the second press fires once
        // 0.3 s have passed since the jump to 10.
        if(stateTime >= 0.01f && stateTime < 10f)
        {
            ai.player.UpButtonClicked(true);
            stateTime = 10f;
        }
        if (stateTime > 10.3f && stateTime < 20f)
        {
            ai.player.UpButtonClicked(true);
            stateTime = 20f;
        }
        if (ai.player.GetOnGround() || ai.player.FrontCheck())
        {
            canTransitionToAnyState = true;
            ai.ChangeState(RunAIState.Normal);
        }
    }

    public void StateStarted()
    {
        stateTime = 0;
        canTransitionToAnyState = false;
    }

    public bool CanTransitionAnyState()
    {
        return canTransitionToAnyState;
    }
}
