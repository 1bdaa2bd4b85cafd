/*
 * Drives a bot's climb. It presses up once on entry and again every climbing-rate interval, and it
 * hands control back to the normal state once nothing is in front or the upward wall check hits.
 */
using UnityEngine;

public class ClimbState : IState
{
    private RunAI ai;
    private float stateTime = 0;
    private float exitTime = 0;

    private bool canTransitionToAnyState = false;

    public ClimbState(RunAI ai)
    {
        this.ai = ai;
    }

    public RunAIState State => RunAIState.Climb;

    public void MyUpdate()
    {
        stateTime += Time.deltaTime;

        // stateTime is reset after each press, so GetClimbingRate works as the number of seconds
        // between presses.
        if (stateTime >= ai.GetClimbingRate())
        {
            ai.player.UpButtonClicked(true);
            stateTime = 0;
        }
        if (!ai.player.FrontCheck() || ai.player.UpWallCheck(ai.GetUpWallCheckDistance()))
        {
            canTransitionToAnyState = true;
            ai.ChangeState(RunAIState.Normal);
        }
    }

    public void StateStarted()
    {
        stateTime = 0;
        canTransitionToAnyState = false;
        ai.player.UpButtonClicked(true);
    }

    public bool CanTransitionAnyState()
    {
        return canTransitionToAnyState;
    }
}
