/*
 * Runs a rule-based runner bot for one Player by pressing its buttons. Each physics step
 * MyFixedUpdate casts 2D rays ahead of, below and around the runner and asks ChangeState for a
 * jump, slide or climb. It also presses a held powerup once a delay has passed and jumps over
 * nearby saw and mine powerups. Each frame MyUpdate advances the active IState and then the
 * current AIBehaviour. ChangeAILevel hands the level to a RunBehaviourBuilder, and SetAIProperties
 * installs a property set in runAiProperties, which the checks here and the states' getters read.
 */
using UnityEngine;

public class RunAI : AIBase
{
    #region Member_Vars

    public Player player;

    //run ai properties
    private RunAIBehaviourStruct runAiProperties;

    //helper vars
    private float lastButtonClickTime;
    private float buttonClickDelay;

    //powerup usage checks
    private float powerupCheckTimer;
    /// <summary>
    /// Seconds of fixed time since the last powerup press; it advances only while PowerUpCanBeUsed
    /// is true.
    /// </summary>
    private float powerUpUsageTimer;

    //behaviour change
    private float dynamicBehaviourTime;
    /// <summary>
    /// Used three ways: seconds between level checks in MakeDesicion, the speed-to-distance ratio
    /// that triggers a climb, and the forward offset of the gap-detecting floor ray.
    /// </summary>
    private const float dynamicBehaviourChangeConst = 1.5f;

    //current state , if current state is null runner will run normal
    public IState currentState;
    /// <summary>
    /// One instance per state, built once and reused; ChangeState calls StateStarted on each entry
    /// to reset that state's timers.
    /// </summary>
    private JumpState jumpState;
    private SlideState slideState;
    private ClimbState climbState;
    private DoubleJumpState doubleJumpState;

    //controlled player close , dont make decision in time
    private float lockTakeDecisionTime;

    /// <summary>
    /// Level the runner returns to when it is not behind the camera; set through SetBotLevel.
    /// </summary>
    private int assignedBotLevel;
    #endregion

    #region MonoBehaviour_Methods

    public RunAI(Player player)
    {
        this.player = player;

        // -50 matches no real level, so the first ChangeAILevel call with a real level builds a
        // behaviour.
        previousLevel = -50;
        // Starting properties used until a level's set is applied: SpaceJump on, 4.5-unit front
        // look-ahead and no powerup delay.
        runAiProperties = new RunAIBehaviourStruct();
        runAiProperties.SpaceJump = true;
        runAiProperties.FrontCheckDistance = 4.5f;
        runAiProperties.SlideCheckDistance = 2f;
        runAiProperties.PowerUpUsageRate = 0f;
        runAiProperties.ClimbingRate = 0.02f;
        runAiProperties.UpWallCheckDistance = 2f;
        runAiProperties.JumpRate = 0f;
        runAiProperties.SlowDownWeight = 1f;

        // Applies the starting weight at once, as SetAIProperties does for each later set.
        SetSlowDownWeight(runAiProperties.SlowDownWeight);

        lastButtonClickTime = 0;
        buttonClickDelay = 0;
        powerupCheckTimer = 0;
        lockTakeDecisionTime = 0f;

        //states
        jumpState = new JumpState(this);
        slideState = new SlideState(this);
        climbState = new ClimbState(this);
        doubleJumpState = new DoubleJumpState(this);

        // Null means plain running, with no state driving the buttons.
        currentState = null;
    }

    public override void OnDestroy()
    {
    }

    public override void MyUpdate()
    {
        //used for take decision
        lastButtonClickTime += Time.deltaTime;

        // Counts down the lock set by DontChangeDecision; ChangeState refuses new states while it
        // is above zero.
        lockTakeDecisionTime -= Time.deltaTime;

        if (currentState != null)
        {
            // The active state presses its buttons and may return to Normal from inside this call.
            currentState.MyUpdate();
        }

        currentBehaviour.BehaviourUpdate();
    }

    /// <summary>
    /// Before 75% of the map the level is re-chosen every 1.5 seconds, in the end zone every 0.75
    /// seconds. A runner behind the camera is switched to GodBot (outside the tutorial only in bot
    /// games); otherwise it goes back to TutorialAI in the tutorial or to assignedBotLevel.
    /// ChangeAILevel ignores a repeat of the level already applied.
    /// </summary>
    private void MakeDesicion()
    {
        if (player.objectTransform.position.x < Map.Instance.GetMapPiecePercent(0.75f))
        {
            dynamicBehaviourTime += Time.deltaTime;

            if (dynamicBehaviourTime > dynamicBehaviourChangeConst)
            {
                if (FunRaceGameController.Instance.IS_TUTORIAL)
                {
                    if (CameraManager.Instance.IsObjectBehindOfTheCamera(player))
                    {
                        ChangeAILevel((int)BotLevel.GodBot);
                        dynamicBehaviourTime = 0;
                    }
                    else
                    {
                        ChangeAILevel((int)BotLevel.TutorialAI);
                        dynamicBehaviourTime = 0;
                    }
                }
                else
                {
                    if (CameraManager.Instance.IsObjectBehindOfTheCamera(player) && Singleton<SocketTCP>.Instance.IsBotGame())
                    {
                        ChangeAILevel((int) BotLevel.GodBot);
                        dynamicBehaviourTime = 0;
                    }
                    else
                    {
                        ChangeAILevel(assignedBotLevel);

                        dynamicBehaviourTime = 0;
                    }
                }
            }
        }
        else //Inside endzone
        {
            if (FunRaceGameController.Instance.IS_TUTORIAL)
            {
                dynamicBehaviourTime += Time.deltaTime;
                if (dynamicBehaviourTime > 0.75f)
                {
                    if (CameraManager.Instance.IsObjectBehindOfTheCamera(player))
                    {
                        ChangeAILevel((int)BotLevel.GodBot);
                        dynamicBehaviourTime = 0;
                    }
                    else
                    {
                        ChangeAILevel((int)BotLevel.TutorialAI);
                        dynamicBehaviourTime = 0;
                    }
                }
            }
            else
            {
                dynamicBehaviourTime += Time.deltaTime;
                if (dynamicBehaviourTime > 0.75f)
                {
                    if (CameraManager.Instance.IsObjectBehindOfTheCamera(player) && Singleton<SocketTCP>.Instance.IsBotGame())
                    {
                        ChangeAILevel((int)BotLevel.GodBot);
                        dynamicBehaviourTime = 0;
                    }
                    else
                    {
                        ChangeAILevel(assignedBotLevel);

                        dynamicBehaviourTime = 0;
                    }
                }
            }
        }
    }

    public void MyFixedUpdate()
    {
        // The terrain check runs first, so a climb or jump it starts can cause the slide request
        // below to be dropped if that state refuses transitions.
        FrontTerrainControl();

        // Slide when the runner has stalled (x speed at most 0.1) with something at half-height
        // ahead, or when SlidePrediction sees a low overhang.
        if ((player.ObjectRigidbody.velocity.x <= 0.1f && SlideControl()) ||
            SlidePrediction())
        {
            ChangeState(RunAIState.Slide);
        }

        // With PowerUpUsageRate 0 the first step only starts the timer (0 > 0 is false) and the
        // press comes on the next step; with 0.3 it comes once more than 0.3 s of held time has
        // built up.
        if (PowerUpCanBeUsed())
        {
            if (powerUpUsageTimer > runAiProperties.PowerUpUsageRate)
            {
                player.PowerupButtonClicked(true);
                powerUpUsageTimer = 0;
            }
            powerUpUsageTimer += Time.fixedDeltaTime;
        }

        ActivePowerupCheck();
    }
    #endregion

    #region General_Methods

    /// <summary>
    /// Chooses climb or jump from rays. A near-vertical wall ahead that will be reached soon gives
    /// a climb. On the ground, a gap ahead with clear headroom gives a jump. In the air, missing
    /// ground ahead at speed gives a jump.
    /// </summary>
    private void FrontTerrainControl()
    {
        RaycastHit2D frontRayCast = Physics2D.Raycast(player.GetTransform().position, Vector2.right, runAiProperties.FrontCheckDistance, (int)player.lm);

        if (frontRayCast.collider != null)
        {
            // Angle of the hit surface's normal from straight up: about 90 for a vertical wall, 0
            // for flat ground; 50 to 100 counts as climbable.
            float wallAngle = Vector2.Angle(frontRayCast.normal, Vector2.up);
            float distance = frontRayCast.point.x - player.GetTransform().position.x;
            // Speed is floored at 2, so a stalled runner still rates a close wall as near.
            float velocity = ((player.ObjectRigidbody.velocity.x) < 2f) ? 2 : player.ObjectRigidbody.velocity.x;

            float wallHeigt = player.WallHeigth(frontRayCast.point - new Vector2(1, 0), 1f, 11f);
            float obsDist = frontRayCast.distance;


            // Speed divided by distance above 1.5 means the wall is under about 0.67 s away: speed
            // 3 at distance 1.5 gives 2 and climbs, at distance 3 gives 1 and does not.
            // UpFrontWallCheck must also pass, probing from one unit before the hit point.
            if ((wallAngle > 50 && wallAngle < 100) && (velocity / distance) > dynamicBehaviourChangeConst && player.UpFrontWallCheck(frontRayCast.point - new Vector2(1, 0), 1f, 11f))
            {
                ChangeState(RunAIState.Climb);
                return;
            }
        }

        //if player is on ground and object null ground on ground
        if (frontRayCast.collider == null && player.GetOnGround() && runAiProperties.SpaceJump)
        {
            // The floor ray starts 1.5 units ahead and looks 2.5 down, so a miss means a gap; the
            // up-forward ray looks 8 units, so a miss means room to jump. With SpaceJump off this
            // branch never runs.
            RaycastHit2D frontFloorRayCast = Physics2D.Raycast(player.GetTransform().position + new Vector3(dynamicBehaviourChangeConst, 0), Vector2.down, 2.5f, (int)player.lm);
            RaycastHit2D upRayCast = Physics2D.Raycast(player.GetTransform().position, new Vector2(2, 1), 8f, (int)player.lm);

            if (frontFloorRayCast.collider == null && upRayCast.collider == null)
            {
                ChangeState(RunAIState.Jump);
            }
        }
        //player is in air
        else if (!player.GetOnGround())
        {
            //air falling checks
            RaycastHit2D centerDiagonalRayCast = Physics2D.Raycast(player.GetTransform().position, new Vector2(0.4f, -0.2f), 4, (int)player.lm);
            RaycastHit2D frontDownRayCast = Physics2D.Raycast(player.GetTransform().position + new Vector3(1, 0), Vector2.down, 4f, (int)player.lm);

            // A diagonal down-forward hit with no floor within 4 units below a point one unit
            // ahead means the landing is not under the runner; jump again only above x speed 4.
            if (centerDiagonalRayCast.collider != null)
            {
                if (centerDiagonalRayCast.collider.gameObject.transform.position.x > 0 && frontDownRayCast.collider == null)
                {
                    if (player.ObjectRigidbody.velocity.x > 4)
                    {
                        ChangeState(RunAIState.Jump);
                    }
                }
            }
        }
    }

    /// <summary>
    /// True only with no active state, when a ray a third of the collider height above centre hits
    /// within SlideCheckDistance while one a third below does not, meaning an obstacle with room
    /// underneath.
    /// </summary>
    private bool SlidePrediction()
    {
        if (currentState != null)
            return false;

        RaycastHit2D front = Physics2D.Raycast(player.GetTransform().position + new Vector3(0, player.colliderHeight / 3), Vector2.right, runAiProperties.SlideCheckDistance, (int)player.lm);
        RaycastHit2D frontBack = Physics2D.Raycast(player.GetTransform().position - new Vector3(0, player.colliderHeight / 3), Vector2.right, runAiProperties.SlideCheckDistance, (int)player.lm);
        if (front.collider != null && frontBack.collider == null)
            return true;

        return false;
    }

    /// <summary>
    /// Reports any hit from a ray at half collider height above centre within FrontCheckDistance;
    /// MyFixedUpdate uses it only when the runner has stalled.
    /// </summary>
    private bool SlideControl()
    {
        //detect slide area
        RaycastHit2D frontFloor = Physics2D.Raycast(player.GetTransform().position + new Vector3(0, player.colliderHeight / 2), Vector2.right, runAiProperties.FrontCheckDistance, (int)player.lm);
        if (frontFloor.collider != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A request to repeat the active state, or to leave one whose CanTransitionAnyState is false,
    /// is dropped. Normal clears the state even during the decision lock, while other states are
    /// refused while the lock is above zero.
    /// </summary>
    public void ChangeState(RunAIState state)
    {
        if (currentState != null)
        {
            if (currentState.State == state || !currentState.CanTransitionAnyState())
                return;
        }

        if (state == RunAIState.Normal)
        {
            currentState = null;
        }

        if (lockTakeDecisionTime > 0f)
            return;

        if (state == RunAIState.Jump)
        {
            currentState = jumpState;
            currentState.StateStarted();
        }
        else if (state == RunAIState.Slide)
        {
            currentState = slideState;
            currentState.StateStarted();
        }
        else if (state == RunAIState.Climb)
        {
            currentState = climbState;
            currentState.StateStarted();
        }
        else if (state == RunAIState.DoubleJump)
        {
            currentState = doubleJumpState;
            currentState.StateStarted();
        }
    }

    /// <summary>
    /// Rescans active powerups at a random interval of 0.1 to 0.3 s. A RunSaw within 5 units that
    /// is moving toward the runner, or a RunMine within 5 units ahead of it, requests a jump.
    /// </summary>
    private void ActivePowerupCheck()
    {
        powerupCheckTimer -= Time.fixedDeltaTime;
        if (powerupCheckTimer > 0)
        {
            return;
        }
        powerupCheckTimer = Random.Range(0.1f, 0.3f);

        for (int i = 0; i < BasePowerupManager.Instance.activePowerups.Count; i++)
        {
            PowerUpItem item = BasePowerupManager.Instance.activePowerups[i];

            if (item.type == PowerUpType.RunSaw)
            {
                Vector2 itemPos = item.transform.position;
                Vector2 itemVelocity = item.PowerupVelocity();

                if (Vector2.Distance(itemPos, player.GetTransform().position) <= 5)
                {
                    // A saw behind and moving right, or ahead and moving left, is closing in.
                    if (player.GetTransform().position.x > itemPos.x && itemVelocity.x > 0)
                    {
                        ChangeState(RunAIState.Jump);
                    }
                    else if (player.GetTransform().position.x < itemPos.x && itemVelocity.x < 0)
                    {
                        ChangeState(RunAIState.Jump);
                    }
                }

            }
            else if (item.type == PowerUpType.RunMine)
            {
                Vector2 itemPos = item.transform.position;

                if (player.GetTransform().position.x < itemPos.x && Vector2.Distance(itemPos, player.GetTransform().position) <= 5)
                {
                    ChangeState(RunAIState.Jump);
                }
            }
        }
    }

    public override void ChangeMistakeFrequency(float value)
    {
    }

    /// <summary>
    /// Rebuilds only when the level differs from the last one applied; the builder is made with the
    /// player and chooses the behaviour and property set for that level.
    /// </summary>
    public override void ChangeAILevel(int level)
    {
        if (level != previousLevel)
        {
            RunBehaviourBuilder runBuilder = new RunBehaviourBuilder(player);
            runBuilder.SetupBehaviour(level);
            previousLevel = level;
            FunRaceLogger.PrintLog(ELogType.gameplay, "AI LEVEL SETTED = " + level);
        }
    }
    #endregion

    #region Properties


    /// <summary>
    /// Clears the active state and blocks new ones for the given seconds; MyUpdate counts the lock
    /// down.
    /// </summary>
    public void DontChangeDecision(float time)
    {
        lockTakeDecisionTime = time;
        currentState = null;
    }

    /// <summary>
    /// Use in climbing state
    /// </summary>
    public float GetClimbingRate()
    {
        return runAiProperties.ClimbingRate;
    }

    /// <summary>
    /// Use in climbing state
    /// </summary>
    public float GetUpWallCheckDistance()
    {
        return runAiProperties.UpWallCheckDistance;
    }

    /// <summary>
    /// Use in slide state
    /// </summary>
    public float GetFrontCheckDistance()
    {
        return runAiProperties.FrontCheckDistance;
    }

    /// <summary>
    /// Set AI properties with RunAIBehaviourStruct
    /// </summary>
    public override void SetAIProperties(object propertyContainer)
    {
        // A non-null container of any other type throws at this cast.
        runAiProperties = (RunAIBehaviourStruct)propertyContainer;

        SetSlowDownWeight(runAiProperties.SlowDownWeight);
    }

    public override void SetAIBehaviour(AIBehaviour aIBehaviour)
    {
        currentBehaviour = aIBehaviour;
    }

    public void SetBotLevel(int level)
    {
        assignedBotLevel = level;
    }

    public override bool PowerUpCanBeUsed()
    {
        // False once the player has disconnected or finished, or when no powerup is held.
        if (!player.isDisconnected && !player.isFinished && player.HasPowerup())
        {
            return true;
        }
        return false;
    }
    #endregion
}
