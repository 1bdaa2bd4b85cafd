/*
 * Slide state: once 0.05 s have passed after StateStarted it presses down one time, then returns
 * to Normal one second after starting.
 */
using UnityEngine;

public class SlideState : IState
{
    #region Member_Vars

    private RunAI ai;

    private float stateTime;
    private float exitTime;
    #endregion

    #region MonoBehaviour_Methods

    public SlideState(RunAI ai)
    {
        this.ai = ai;
    }

    public RunAIState State
    {
        get { return RunAIState.Slide; }
    }

    public void MyUpdate()
    {
        stateTime += Time.deltaTime;
        if (stateTime >= 0.05f && stateTime < 1f)
        {
            ai.player.DownButtonClicked(true);
            // Jumping to 10 leaves the 0.05 to 1 window so the press is not repeated, and makes
            // CanTransitionAnyState true from then on.
            stateTime = (10);
        }

        exitTime -= Time.deltaTime;

        if (exitTime <= 0f)
        {
            ai.ChangeState(RunAIState.Normal);
        }
    }
    #endregion

    #region General_Methods

    public void StateStarted()
    {
        stateTime = 0;
        exitTime = 1f;
    }

    public bool CanTransitionAnyState()
    {
        return stateTime > 0.4f;
    }
    #endregion
}
