/*
 * Runs a per-frame decision cycle for a computer-controlled racer. A priority list with one slot
 * per decision kind is built once. On every MyUpdate the list goes in turn to the path planner,
 * the environment tracker and the self tracker, and ApplyDecisions then acts on it. ChangeAILevel
 * sets how far ahead the racer checks and whether space jumps are allowed.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewAi : IAIDecisions
{
    private bool spaceJump;
    /// <summary>
    /// Look-ahead distance used until ChangeAILevel picks one of 1 to 5.
    /// </summary>
    public float frontCheckDistance = 4.5f;

    /// <summary>
    /// Counts down by frame time in MyUpdate; DontChangeDecision sets it, and nothing clamps it at
    /// zero.
    /// </summary>
    private float lockTakeDecisionTime;

    private float lastButtonClickTime = 0;

    private List<FunRaceCommons.FunRacePriority> decisions;
    private PathPlanner pathPlanner;
    private EnvironmentTracker environmentTracker;
    private SelfTracker selfTracker;
    public IState currentState;
    private JumpState jumpState;
    private SlideState slideState;
    private ClimbState climbState;
    private DoubleJumpState doubleJumpState;

    public NewAi()
    {
        decisions = new List<FunRaceCommons.FunRacePriority>();
        // Every slot is filled up front, so the deciders can index the list by decision kind
        // without growing it.
        for (var i = 0; i < (int) FunRaceCommons.FunRaceDecisions.NUM_OF_DECISIONS; i++)
        {
            decisions.Add(FunRaceCommons.FunRacePriority.NONE);
        }
        pathPlanner = new PathPlanner();
        environmentTracker = new EnvironmentTracker();
        selfTracker = new SelfTracker();
        currentState = null;
    }

    private void ResetDecisions()
    {
        for (var i = 0; i < (int) FunRaceCommons.FunRaceDecisions.NUM_OF_DECISIONS; i++)
        {
            decisions[i] = FunRaceCommons.FunRacePriority.NONE;
        }
    }

    public void MyUpdate()
    {
        lastButtonClickTime += Time.deltaTime;
        lockTakeDecisionTime -= Time.deltaTime;
        // The deciders share one list in a fixed order, so a later one sees what an earlier one
        // wrote before ApplyDecisions runs.
        pathPlanner.Decide(decisions);
        environmentTracker.Decide(decisions);
        selfTracker.Decide(decisions);
        ApplyDecisions();
    }

    public void DontChangeDecision(float time){
		lockTakeDecisionTime = time;
        currentState = null;
    }

    public void ChangeMistakeFrequency(float value)
    {
    }

    public void ChangeAILevel(int level)
    {
        // Example: level 3 sets a look-ahead of 4.0 with space jumps on; a level outside 0 to 4
        // leaves both settings unchanged.
        if(level == 0)
        {
            spaceJump = false;
            frontCheckDistance = 1.0f;
        }
        else if(level == 1)
        {
            spaceJump = false;
            frontCheckDistance = 2.0f;
        }
        else if (level == 2)
        {
            spaceJump = true;
            frontCheckDistance = 3.0f;
        }
        else if(level == 3)
        {
            spaceJump = true;
            frontCheckDistance = 4.0f;
        }
        else if(level == 4)
        {
            spaceJump = true;
            frontCheckDistance = 5.0f;
        }        
    }

	private void ApplyDecisions(){

	}
}
