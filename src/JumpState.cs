/*
 * Sends one up press on the first update where at least 0.01 s has passed, then leaves for the
 * normal state after half a second.
 */
using UnityEngine;

public class JumpState : IState
{

    private RunAI ai;
    private float stateTime = 0;
    private float exitTime = 0;

    public JumpState(RunAI ai)
    {
        this.ai = ai;
    }

    public RunAIState State => RunAIState.Jump;

    public void MyUpdate()
    {
        stateTime += Time.deltaTime;

        if (stateTime >= 0.01f && stateTime < 10f)
        {
            ai.player.UpButtonClicked(true);
            stateTime = 10f;
        }
        exitTime -= Time.deltaTime;
        if (exitTime <= 0)
        {
            ai.ChangeState(RunAIState.Normal);
        }
    }

    public void StateStarted()
    {
        stateTime = 0;
        exitTime = 0.5f;
    }

    public bool CanTransitionAnyState()
    {
        // The press sets stateTime to 10, so this returns true from that frame on.
        return stateTime > 0.25f;
    }
}
