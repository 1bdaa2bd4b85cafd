/*
 * Drives one racer in a side-scrolling multiplayer race, whether it is steered by local touches,
 * by a RunAI bot, or by server messages replayed for a remote player. Input and AI calls pass
 * through here into the PlayerAbility list, which handles movement. This class gates those calls
 * on game state and on finishing, and runs raycasts for ground, walls and the shadow. The local
 * player packs each jump, slide, power-up use and hit into a byte packet with its position and
 * velocity. Remote copies apply each server action once per sequence number, after snapping to the
 * sent state. Init must run first: it reads the lobby entry, then calls ObjectStart, which sets up
 * the collider, abilities and AI that the update methods use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static FunRaceCommons.ButtonCommons;
using FunRaceSounds;
using LinearAlgebraHelper;
using Newtonsoft.Json;
using protobuf;
using Spine.Unity;
using UnityEngine;

public class Player : BasePlayer
{
    /// <summary>
    /// Collider height captured once in ObjectStart; the finish handler for AI players restores
    /// rayColliderHeight to it.
    /// </summary>
    private float DEFAULT_COLLIDER_HEIGHT;
    private float _wallJumpTimer;
    public CapsuleCollider2D _collider;
    public bool runForDebug;

    private bool _isSliding;

    /// <summary>
    /// Backing field for CharacterMotionState; ChangeCharacterMotionState compares against it, so
    /// abilities and animation are told only about real changes.
    /// </summary>
    [SerializeField] private SpineAnimationTypes _currentCharacterAnimationState;

    public SkeletonAnimation CharacterSprite;

    /// <summary>
    /// Movement input, update ticks, state changes and stops are forwarded to each entry here in
    /// list order. An empty list makes CanJump and CanSlide return true, and the buttons then do
    /// nothing.
    /// </summary>
    public List<PlayerAbility> abilities;

    List<PowerUpType> _specialPowerUpList;

    public bool CanExecuteGroundCheck = false;

    public bool IsOnAirAnimationPlay = false;

    /// <summary>
    /// Height that the front and obstacle raycasts use to place their upper ray; it starts equal to
    /// the collider height.
    /// </summary>
    public float rayColliderHeight;

    /// <summary>
    /// Power-ups currently affecting this player, filled and emptied through AddEffectedPowerUp and
    /// RemoveEffectedPowerUp.
    /// </summary>
    [SerializeField] private List<PowerUp> _effectedPowerUps;

    public AudioSource PlayerFootStepsAudioSource;

    public AudioSource SlidingSoundSource;

    private int fixedFrameCount = 0;

    private int doubleJumpSequence = 1;

    private int slideSequence = 1;

    private int jumpSequence = 1;

    /// <summary>
    /// Sequence numbers of remote jumps already replayed. It is seeded with 0 so CheckForJumpButton
    /// always has a last element to compare with, and a message carrying 0 counts as already seen.
    /// DeleteAllActionSequenceNo puts that seed back.
    /// </summary>
    private List<int> jumpActions = new List<int>(){0};

    /// <summary>
    /// Same role for slides, checked by CheckForSlide.
    /// </summary>
    private List<int> slideActions = new List<int>(){0};

    private int powerupHitActionNo = 1;

    /// <summary>
    /// Power-up creations and hits already applied. Unlike the jump and slide lists, these are only
    /// tested for membership, so order does not matter and they start empty.
    /// </summary>
    private List<int> createSequence = new List<int>();

    private List<int> hitSequence = new List<int>();

    private DateTime lastTime = DateTime.MinValue;

    private RunAI ai;

    private bool tutorialFacingWall = false;

    /// <summary>
    /// Number of fixed steps between position packets; ObjectFixedUpdate sets it to 2 before using
    /// it as a divisor.
    /// </summary>
    private int positionInfoFrequency;

    public bool drawDebug;

    private float timePassed;
    /// <summary>
    /// Tutorial hint flags, set when CheckCurrentObstacle starts a button hint and cleared when the
    /// matching button is pressed, so a hint is not restarted while it is already showing.
    /// </summary>
    private bool jumpButtonAnimating;
    private bool slideButtonAnimating;

    /// <summary>
    /// Only AI players subscribe to this: ObjectStart adds it and OnDestroy removes it. When the
    /// controlled player finishes, it resets the ray height to the collider default and moves this
    /// bot to AI level 5.
    /// </summary>
    private void EventManager_OnControlledPlayerFinish()
    {
        rayColliderHeight = DEFAULT_COLLIDER_HEIGHT;
        ai.ChangeAILevel(5);
    }

    /// <summary>
    /// Maps the touched button from EXTRA_INFO: Control2 slides, Control3 jumps, and Control1 uses
    /// the held power-up. The two movement buttons also clear their tutorial hint flag, so
    /// CheckCurrentObstacle may show that hint again later.
    /// </summary>
    public override void OnTouchDown(ObbetecTouchEvent touchEvent)
    {
        ButtonType type = (ButtonType)touchEvent.EXTRA_INFO;

        if (type == ButtonType.Control2Button) {
            EventManager.Instance.MoveInputReceived ();
            EventManager.Instance.SetDownButtonClicked();//basılabilir halde olan categorilerin basma animasyonlarını durdurur
            slideButtonAnimating = false;
            DownButtonClicked();
        } 
        else if (type == ButtonType.Control3Button) {
            EventManager.Instance.MoveInputReceived ();
            jumpButtonAnimating = false;
            UpButtonClicked();
        }
        else if (type == ButtonType.Control1Button) {
            EventManager.Instance.SpecialInputReceived ();
            PowerupButtonClicked();
        }
    }

    /// <summary>
    /// Looks up the BasePlayer component on the same GameObject rather than returning this
    /// directly.
    /// </summary>
    public override BasePlayer GetBase()
    {
        return this.gameObject.GetComponent<BasePlayer>();
    }

    /// <summary>
    /// Pushes the runJump property with the given count to every ability.
    /// </summary>
    public void SetJumpCount(int jumpCount)
    {
        foreach (PlayerAbility ability in abilities)
        {
            ability.SetProperty(AbilityType.runJump, jumpCount);
        }
    }

    /// <summary>
    /// Starts or stops the slide sound only when the flag changes, so repeated calls with the same
    /// value do not restart the clip.
    /// </summary>
    public void SetIsSliding(bool isSliding)
    {
        if (_isSliding != isSliding)
        {
            _isSliding = isSliding;
            if (_isSliding)
                SlidingSoundSource.Play();
            else
                SlidingSoundSource.Stop();
        }
    }

    public bool IsSliding()
    {
        return _isSliding;
    }

    public SpineAnimationTypes CharacterMotionState
    {
        get { return _currentCharacterAnimationState; }
        private set {_currentCharacterAnimationState = value; }
    }

    /// <summary>
    /// Milliseconds of UTC wall-clock time since _startTime; it follows the system clock, not
    /// Unity's game time.
    /// </summary>
    public long RaceTime
    {
        get
        {
            return (long)(DateTime.UtcNow - _startTime).TotalMilliseconds;
        }
    }

    /// <summary>
    /// initializerList[0] must be a boxed int lobby index. In editor mode (IsEditorMode pref above
    /// 0) the first lobby entry is used whatever the index. The controlled player gets camera
    /// follow, a fixed nickname colour and sorting order 20. Others hide the arrow and get order
    /// playerIndex*3+2, so index 0 gives 2 and index 4 gives 14. ObjectStart runs last, after
    /// isAIPlayer and botLevel are settled, because it decides whether to build the AI.
    /// </summary>
    public override void Init(object[] initializerList)
    {
        int playerIndex = (int) initializerList[0];
        int editor = PlayerPrefs.GetInt("IsEditorMode");

        LobbyPlayer thisPlayer;
        if (editor <= 0)
        {
            thisPlayer = SocketTCP.Instance.playersInLobby[playerIndex];
        }
        else
        {
            thisPlayer = SocketTCP.Instance.playersInLobby[0];
        }

        controlling = thisPlayer.IsMyPlayer();
        playerID = thisPlayer.GetPlayerID();
        Nickname = thisPlayer.GetPlayerName();
        userID = thisPlayer.GetUserID();
        PlayerLevel = (byte) thisPlayer.GetCharacterLevel();
        SkinID = thisPlayer.GetCharacterID();
        AnimController.ChangeSkin(SkinID, PlayerLevel);
        playerRulerImageName = AnimController.GetSkinName(SkinID);

        // The arrow is taken to be the last child of this transform.
        arrow = transform.GetChild(transform.childCount - 1).gameObject;

        if (controlling)
        {
            FunRaceGameController.Instance.ControllingPlayerId = playerID;
            CameraMovementManager.instance.SetFollower(this.GetComponent<Rigidbody2D>());
            NicknameContainer.color = new Color(1f, 220f / 255f, 106f / 255f, 1f);
            AnimController.SetOrder(20);
        }
        else
        {
            arrow.SetActive(false);
            NicknameContainer.color = Color.white;
            AnimController.SetOrder(playerIndex * 3 + 2);
            // In a bot game every non-controlled player is AI-driven here. Otherwise only bots
            // owned by the local player are. That comparison reads ControllingPlayerId, which the
            // controlling player's own Init sets, so it matches only if that player was
            // initialized earlier.
            if(SocketTCP.Instance.IsBotGame()) isAIPlayer = true;
            if (!SocketTCP.Instance.IsBotGame() && thisPlayer.IsBotPlayer() && thisPlayer.BotOwnerID() == FunRaceGameController.Instance.ControllingPlayerId)
            {
                FunRaceGameController.Instance.ControllingBotId = thisPlayer.GetPlayerID();
                isAIPlayer = true;
            }
        }

        if (isAIPlayer)
        {
            botLevel = (byte) thisPlayer.GetBotLevel();
        }

        ObjectStart();
    }

    /// <summary>
    /// Dispatches one server message. Each action message is first checked against the sequence
    /// numbers already applied, so a repeated or out-of-order message is dropped. Position and
    /// velocity are then snapped to the sender's state before the action is replayed from there.
    /// </summary>
    public override void ParseServerMessage(GameServerMessage message)
    {
        if (message.type == GameServerMessageType.PowerUpToTake)
        {
            PowerUpBoxManager.Instance.SetPowerupBoxCollected(message.powerupBoxID);
        }
        else if (message.type == GameServerMessageType.PlayerFinish)
        {
            FinishGame(message.finishTime);
        }
        
        else if (message.type == GameServerMessageType.ActualPosition)
        {
            // Actual-position messages are ignored here; only PositionUpdate moves a remote player
            // without an action.
            return;
        }
        else if (message.type == GameServerMessageType.PositionUpdate)
        {
            UpdatePosAndVelocity(message);
        }
        else if (message.type == GameServerMessageType.ControlButton3Down)
        {
            // Jump variants map to counts: a plain jump is 1, DoubleJump 2, TripleJump 3 and
            // Climbing 0.
            if (CheckForJumpButton(message.actionSequenceNo))
            {
                UpdatePosAndVelocity(message);
                RemoteJump(1, message.actionSequenceNo);
            }
        }
        else if (message.type == GameServerMessageType.DoubleJump)
        {
            if (CheckForJumpButton(message.actionSequenceNo))
            {
                UpdatePosAndVelocity(message);
                RemoteJump(2, message.actionSequenceNo);
            }
        }
        else if (message.type == GameServerMessageType.TripleJump)
        {
            if (CheckForJumpButton(message.actionSequenceNo))
            {
                UpdatePosAndVelocity(message);
                RemoteJump(3, message.actionSequenceNo);
            }
        }
        else if (message.type == GameServerMessageType.Climbing)
        {
            if (CheckForJumpButton(message.actionSequenceNo))
            {
                UpdatePosAndVelocity(message);
                RemoteJump(0, message.actionSequenceNo);
            }
        }
        else if (message.type == GameServerMessageType.ControlButton2Down)
        {
            if (CheckForSlide(message.actionSequenceNo))
            {
                UpdatePosAndVelocity(message);
                RemoteSlide(message.actionSequenceNo);
            }
        }
        else if (message.type == GameServerMessageType.ControlButton1Down)
        {
            if (CheckAvailabilityCreatePowerup(message.actionSequenceNo))
            {
                UpdatePosAndVelocity(message);
                CreateRemotePlayerPowerup((PowerUpType)message.powerupType, message.playerID, message.powerupID, message.actionSequenceNo);
            }
        }
        else if (message.type == GameServerMessageType.HitPowerUp)
        {
            // This first check uses the raw number; OnRemoteHit checks again after shifting mine
            // hits by 1000.
            if (CheckAvailabilityHitPowerup(message.actionSequenceNo))
            {
                UpdatePosAndVelocity(message);
                OnRemoteHit((PowerUpType)message.powerupType, message.powerupID, message.hitOwner, message.actionSequenceNo);
            }
        }
    }

    /// <summary>
    /// Runs after Init. It reads the collider size into colliderHeight and colliderWidth, which
    /// every raycast in this class depends on. The AI is built only for AI players, and its event
    /// subscription is paired with the unsubscribe in OnDestroy.
    /// </summary>
    public override void ObjectStart()
    {
        base.ObjectStart();
        InitPowerUpComponents();

        _effectedPowerUps = new List<PowerUp>();
        _specialPowerUpList = new List<PowerUpType>();
        _collider = GetComponent<CapsuleCollider2D>();
        // Assigns a zero-bounce, full-friction material, which the next line replaces with the
        // manager's run material.
        InitPlayerPhysicsMaterial();
        AnimController.ChangeAnimationState(SpineAnimationTypes.idle);
        _collider.sharedMaterial = BasePowerupManager.Instance.GetPhysicsMaterial(EPhysicsMaterial.run);
        colliderHeight = _collider.size.y;
        colliderWidth = _collider.size.x;
        rayColliderHeight = colliderHeight;
        DEFAULT_COLLIDER_HEIGHT = colliderHeight;
        IsReachedEndPoint = false;
        InitAbilities();
        // Abilities are initialized before this state change, so PlayerStateChanged reaches
        // abilities that are ready.
        ChangeCharacterMotionState(SpineAnimationTypes.onGround);
        CanExecuteGroundCheck = true;

        if (isAIPlayer)
        {
            ai = new RunAI(this);
            ai.SetBotLevel(botLevel);
            ai.ChangeAILevel(botLevel);
            EventManager.OnControlledPlayerFinish += EventManager_OnControlledPlayerFinish;
        }
    }

    /// <summary>
    /// Starts the coroutine that watches for the player being stuck and shows jump or slide hints;
    /// it has no exit of its own.
    /// </summary>
    public override void StartTutorialButtonChecks()
    {
        StartCoroutine(CheckButtonTutorialSteps());
    }

    private void OnDestroy()
    {
        if (isAIPlayer)
        {
            EventManager.OnControlledPlayerFinish -= EventManager_OnControlledPlayerFinish;
            if (ai != null)
            {
                ai.OnDestroy();
            }
        }
    }

    /// <summary>
    /// Builds a new physics material for this player and assigns it as the shared material.
    /// </summary>
    void InitPlayerPhysicsMaterial()
    {
        PhysicsMaterial2D pm = new PhysicsMaterial2D();
        pm.bounciness = 0f;
        pm.friction = 1f;
        _collider.sharedMaterial = pm;
    }

    /// <summary>
    /// Each ability is given this player before its AbilityStart runs.
    /// </summary>
    private void InitAbilities()
    {
        foreach (PlayerAbility playerAbility in abilities)
        {
            playerAbility.InitAbility(this);
            playerAbility.AbilityStart();
        }
    }

    /// <summary>
    /// The duty flag and shadow update every frame in any game state. The AI and abilities update
    /// only while InGame and before the end point is reached.
    /// </summary>
    public override void ObjectUpdate()
    {
        SetPlayerDutyFlag();
        ShadowUpdate();
        
        if (FunRaceGameController.Instance.FunRaceGameState != GameState.InGame)
            return;

        if (IsReachedEndPoint)
        {
            return;
        }
        
        if (isAIPlayer)
        {
            ai.MyUpdate();
        }
        
        foreach (PlayerAbility playerAbility in abilities)
        {
            playerAbility.AbilityUpdate();
        }
    }

    /// <summary>
    /// Moves the duty flag through Starting, InGame and Finish, each stage clearing the previous
    /// bit before setting its own. Other states leave the flag untouched.
    /// </summary>
    void SetPlayerDutyFlag()
    {
        switch (FunRaceGameController.Instance.FunRaceGameState)
        {
            case GameState.Starting:
                PLAYER_DUTY_FLAG.SetValue((uint) PLAYER_DUTY.START);
                break;

            case GameState.InGame:
                PLAYER_DUTY_FLAG.ClearValue((uint) PLAYER_DUTY.START);
                PLAYER_DUTY_FLAG.SetValue((uint) PLAYER_DUTY.RACE);
                break;

            case GameState.Finish:
                PLAYER_DUTY_FLAG.ClearValue((uint) PLAYER_DUTY.RACE);
                PLAYER_DUTY_FLAG.SetValue((uint) PLAYER_DUTY.FINISH);
                break;
        }
    }

    /// <summary>
    /// Finished players keep decelerating through SlowDownAndStop even after the game leaves
    /// InGame, because that call comes before the state check. For racing players the order is AI,
    /// abilities, airborne check, then position send.
    /// </summary>
    public override void ObjectFixedUpdate()
    {
        if (IsReachedEndPoint)
        {
            SlowDownAndStop();
        }

        if (FunRaceGameController.Instance.FunRaceGameState != GameState.InGame)
            return;

        if (IsReachedEndPoint)
        {
            return;
        }

        if (isAIPlayer)
        {
            ai.MyFixedUpdate();
            // With frequency 2 and the counter incremented before the test, packets go out on
            // fixed steps 2, 4, 6 and so on.
            positionInfoFrequency = 2;
        }
        else
        {
            positionInfoFrequency = 2;
        }
        
        foreach (PlayerAbility playerAbility in abilities)
        {
            playerAbility.AbilityFixedUpdate();
        }

        // The ray reaches one full collider height down from the center, so it still finds ground
        // up to half a collider below the feet. Jetpack flight skips this airborne handling.
        if(!NewGroundCheck(colliderHeight) && CharacterMotionState != SpineAnimationTypes.jetpack)
        {
            if (ObjectRigidbody.velocity.y >= 0 && CharacterMotionState != SpineAnimationTypes.climbing && CharacterMotionState != SpineAnimationTypes.onGround)
            {
                ChangeCharacterMotionState(SpineAnimationTypes.airFall);
            }
            else if (ObjectRigidbody.velocity.y < 0)
            {
                // onGround is cleared only when the state is not already falling; the state
                // becomes airFall either way.
                if (CharacterMotionState != SpineAnimationTypes.falling)
                {
                    onGround = false;
                    ChangeCharacterMotionState(SpineAnimationTypes.airFall);
                }
                ChangeCharacterMotionState(SpineAnimationTypes.airFall);
            }
        }

        fixedFrameCount++;
        if (fixedFrameCount % positionInfoFrequency == 0)
        {
            SendPositionInfo();
        }
    }

    /// <summary>
    /// Local input requires the player to be alive, locally controlled and InGame; AI callers
    /// bypass this with aiControl.
    /// </summary>
    bool CanInput()
    {
        return GetIsAlive() && controlling && FunRaceGameController.Instance.FunRaceGameState == GameState.InGame;
    }

    /// <summary>
    /// Casts two short rays to the right: one just under the top of the ray height, one a quarter
    /// of it below the center. With rayColliderHeight 2 and colliderWidth 1, they start 0.9 above
    /// and 0.5 below the center and reach 0.6 units.
    /// </summary>
    public bool FrontCheck()
    {
        
        if (Physics2D.Raycast(transform.position + new Vector3(0, rayColliderHeight / 2 - .1f, 0), Vector2.right, colliderWidth / 2f + .1f, lm).collider != null)
        {
            return true;
        }
        if (Physics2D.Raycast(transform.position - new Vector3(0, rayColliderHeight / 4f, 0), Vector2.right, colliderWidth / 2f + .1f, lm).collider != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Looks for any lm collider within 10 units above the center.
    /// </summary>
    public bool UpWallCheck()
    {
        if (Physics2D.Raycast(transform.position, Vector2.up, 10f, lm).collider != null)
        {
            return true;
        }
        return false;
    }

    public bool UpWallCheck(float distance)
    {
        if (Physics2D.Raycast(transform.position, Vector2.up, distance, lm).collider != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Climbs from the center in stepDistance increments, casting a 3-unit ray to the right at each
    /// height. It returns true at the first height where nothing is in front. A ceiling within 10
    /// units lowers maxStep to the gap up to it. The do-while tests height 0 even when maxStep is
    /// negative. With stepDistance 0.5 and maxStep 2 it tries 0, 0.5, 1, 1.5 and 2. stepDistance
    /// must be positive for the loop to end.
    /// </summary>
    public bool UpFrontWallCheck(float stepDistance, float maxStep)
    {
        float currentHeight = 0f;
        RaycastHit2D upWallCheck = Physics2D.Raycast(transform.position, Vector2.up, 10f, lm);
        if (upWallCheck.collider != null)
        {
            maxStep = upWallCheck.point.y - objectTransform.position.y;
        }
        do
        {
            if (Physics2D.Raycast(transform.position + new Vector3(0, currentHeight, 0), Vector2.right, 3f, lm).collider == null)
            {
                return true;
            }
            currentHeight += stepDistance;
        } while (currentHeight <= maxStep);
        return false;
    }

    /// <summary>
    /// Same scan as the overload above, but from startPosition instead of the player's position.
    /// </summary>
    public bool UpFrontWallCheck(Vector2 startPosition, float stepDistance, float maxStep)
    {
        float currentHeight = 0f;
        RaycastHit2D upWallCheck = Physics2D.Raycast(startPosition, Vector2.up, 10f, lm);
        if (upWallCheck.collider != null)
        {
            maxStep = upWallCheck.point.y - startPosition.y;
        }

        do
        {
            if (Physics2D.Raycast(startPosition + new Vector2(0, currentHeight), Vector2.right, 3f, lm).collider == null)
            {
                return true;
            }
            currentHeight += stepDistance;
        } while (currentHeight <= maxStep);
        return false;
    }

    /// <summary>
    /// Returns the first height above startPosition where a 3-unit ray to the right hits nothing,
    /// starting one step up rather than at zero. It returns 100 when every height up to maxStep is
    /// blocked. With stepDistance 0.5, maxStep 2 and a wall ending between 1 and 1.5, it returns
    /// 1.5.
    /// </summary>
    public float WallHeigth(Vector2 startPosition, float stepDistance, float maxStep)
    {
        float currentHeight = stepDistance;
        do
        {
            if (Physics2D.Raycast(startPosition + new Vector2(0, currentHeight), Vector2.right, 3f, lm).collider == null)
            {
                return currentHeight;
            }
            currentHeight += stepDistance;
        } while (currentHeight <= maxStep);
        return 100f;
    }

    /// <summary>
    /// Sets the onGround animation state even when isOnGround is false; abilities are told the new
    /// grounded value after the field is updated.
    /// </summary>
    void OnGroundFunc(bool isOnGround)
    {
        ChangeCharacterMotionState(SpineAnimationTypes.onGround);
        onGround = isOnGround;
        foreach (PlayerAbility pa in abilities)
        {
            pa.OnGround(isOnGround);
        }
    }

    /// <summary>
    /// The ray is cast to half the height plus 1 but counts only within half the height plus 0.2.
    /// With colliderHeight 2, a hit at 1.1 is ground and a hit at 1.5 is not. When not grounded, it
    /// also updates IsOnAirAnimationPlay from a longer ray of twice the height.
    /// </summary>
    public bool NewGroundCheck()
    {
        RaycastHit2D groundCheckHit = Physics2D.Raycast(transform.position, Vector2.down, colliderHeight/2f + 1f, lm);
        RaycastHit2D onAirCheckHit = Physics2D.Raycast(transform.position, Vector2.down, colliderHeight*2f, lm);
        
        if (groundCheckHit.collider != null && groundCheckHit.distance <= colliderHeight / 2f + 0.2f)
        {
            return true;
        }
        IsOnAirAnimationPlay = CheckAirAnimationPlay(onAirCheckHit, colliderHeight);
        return false;
    }

    /// <summary>
    /// Moves the shadow to the ground point below and shrinks it with height. Vector3.Lerp clamps
    /// its factor to 0..1, so the scale is 0.6 at the ground, 0.5 half a unit up, and stays 0.4
    /// from one unit up.
    /// </summary>
    void ShadowUpdate()
    {
        RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, 100, lm);
        if (hit.collider != null)
        {
            shadow.position = hit.point;
            float slopeAngle = LinearAlgebraHelpers.GetAngle(Vector3.up, hit.normal);
            float dist = (transform.position.y - hit.point.y) - colliderHeight / 2f;
            int direction = hit.normal.x >= 0 ? -1 : 1;
            shadow.localScale = Vector3.Lerp(new Vector3(0.6f, 0.6f, 1), new Vector3(0.4f, 0.4f, 1), dist);
        }
    }

    /// <summary>
    /// Plain hit test of a downward ray of the given length, with no tolerance band.
    /// </summary>
    public bool NewGroundCheck(float distance)
    {
        if (Physics2D.Raycast(transform.position, Vector2.down, distance, lm).collider != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when the hit lies farther than one collider height below the center.
    /// </summary>
    bool CheckAirAnimationPlay(RaycastHit2D hit, float colliderH)
    {
        bool isOnAir = false;
        if (hit.distance > colliderH)
        {
            isOnAir = true;
        }
        return isOnAir;
    }

    /// <summary>
    /// Marks the player finished without going through FinishGame, so no finish time, sound,
    /// ability stop or game-flow entry is recorded.
    /// </summary>
    public override void DisconnectPlayer()
    {
        isDisconnected = true;
        IsReachedEndPoint = true;
        ChangeCharacterMotionState(SpineAnimationTypes.finish);
    }

    /// <summary>
    /// The save and the race-finished event run only for the controlled player's first finish;
    /// IsReachedEndPoint, set below, blocks any repeat.
    /// </summary>
    public override void FinishGame(long finishTime)
    {
        if (controlling && !IsReachedEndPoint)
        {
            EventManager.Instance.ControlledPlayerFinishTheRace();
            UserDataManager.Instance.userData.AddPlayCount(GameType.Run);
            UserDataManager.Instance.SaveUserData();
        }
        PlayerFootStepsAudioSource.pitch = 0;
        SlidingSoundSource.Stop();
        // The sounds are stopped before this guard, so a repeated finish still repeats that step
        // but never re-applies the finish state.
        if (IsReachedEndPoint)
        {
            return;
        }
        this.finishTime = finishTime;
        IsReachedEndPoint = true;
        ChangeCharacterMotionState(SpineAnimationTypes.finish);
        if (Rank == 1)
        {
            FunRaceSounds.AudioController.Instance.PlaySound(SoundTypes.gameFinish, this.transform.position);
        }
        // The dead physics material replaces the run material once finished. Abilities are stopped
        // with time 100 and false as the second argument, unlike the true that StopPlayerAbilities
        // passes.
        _collider.sharedMaterial = BasePowerupManager.Instance.GetPhysicsMaterial(EPhysicsMaterial.dead);
        foreach (PlayerAbility playerAbility in abilities)
        {
            playerAbility.Stop(100, false);
        }
        IsReachedEndPoint = true;
        GameFlowInfo.Instance.SetNewItemWithOne(playerID);
        visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.slide, false));
    }

    /// <summary>
    /// Handles trigger contacts by tag. Power-up boxes and mines are handled locally only in bot
    /// games, while saws and missiles are checked in every game. Each hit sends a hit message,
    /// records a game-flow entry and zeroes the velocity through ManipulateVelocity(0).
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Accelerator"))
        {
            OnEnterAccelerator();
        }
        else if (col.CompareTag("Paddle"))
        {
            if (isAIPlayer) ai.DontChangeDecision(1f);
            OnEnterPaddle();
            col.GetComponent<Paddle>().TriggerJumpAnimation();
        }
        else if (col.CompareTag("PowerUp"))
        {
            // In a networked game, pickups are left to the PowerUpToTake server message.
            if (!SocketTCP.Instance.IsBotGame())
                return;

            if (controlling || isAIPlayer)
            {
                if (controlling)
                {
                    PowerupUIController.Instance.SetPowerupFilled();
                }
                FunRaceSounds.AudioController.Instance.PlaySound(SoundTypes.powerUpCollect, objectTransform.position);
                SetNewRandomPowerUp(false);
                int powerupBoxID = col.gameObject.GetComponent<PowerupBox>().PowerupBoxID;
                PowerUpBoxManager.Instance.SetPowerupBoxCollected(powerupBoxID);
            }
        }
        else if (col.CompareTag("Mine"))
        {
            // A mine does nothing to its own owner, to protected or reborn-protected players, or
            // after finishing.
            if (SocketTCP.Instance.IsBotGame() && CanControlOrAI() && col.GetComponent<PowerUpItem>().OwnerID != playerID && !IsProtected && !GetHasRebornProtection() && !IsReachedEndPoint)
            {
                BasePowerupManager.Instance.DeactivatePowerUpObject(PowerUpType.RunMine, col.gameObject);
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.death));
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.explosion));
                SendHitMessage(PowerUpType.RunMine, col.GetComponent<PowerUpItem>().OwnerID, col.GetComponent<PowerUpItem>().PowerupID);
                GameFlowInfo.Instance.SetNewItemWithTwo(col.GetComponent<PowerUpItem>().OwnerID, playerID, PowerUpType.RunMine);
                ManipulateVelocity(0f);
            }
        }
        else if (col.CompareTag("Saw"))
        {
            Saw saw = col.GetComponent<Saw>();
            // After a hit, the player is added to the saw's affected list.
            if (CanControlOrAI() && saw.IsSharp(playerID) && saw.IsPlayerEffectedByTheSaw(playerID) && !GetHasRebornProtection() && !IsReachedEndPoint)
            {
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.death));
                SendHitMessage(PowerUpType.RunSaw, col.GetComponent<PowerUpItem>().OwnerID, col.GetComponent<PowerUpItem>().PowerupID);
                saw.AddPlayerIdToEffectedPlayerList(playerID);
                GameFlowInfo.Instance.SetNewItemWithTwo(col.GetComponent<PowerUpItem>().OwnerID, playerID, PowerUpType.RunSaw);
                ManipulateVelocity(0f);
            }
        }
        else if (col.CompareTag("Missile"))
        {
            PowerUpItem item = col.GetComponent<PowerUpItem>();
            // A missile counts only for the player it targets.
            if (CanControlOrAI() && IsHittable(item.OwnerID) && item.GetTargetId() == playerID)
            {
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.death));
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.explosion));
                SendHitMessage(PowerUpType.RunMissile, col.GetComponent<PowerUpItem>().OwnerID, col.GetComponent<PowerUpItem>().PowerupID);
                GameFlowInfo.Instance.SetNewItemWithTwo(col.GetComponent<PowerUpItem>().OwnerID, playerID, PowerUpType.RunMissile);
                ManipulateVelocity(0f);
            }
        }
    }

    public void OnRemoteFinish(long finishTime)
    {
        FinishGame(finishTime);
    }

    /// <summary>
    /// Applies a hit reported by the server once per sequence number. Mine hits are shifted by 1000
    /// before the duplicate check and stored that way, so mine hit 4 is kept as 1004 and never
    /// clashes with freeze hit 4.
    /// </summary>
    public override void OnRemoteHit(PowerUpType type, int powerupID, int powerupUserID, int actionSequence)
    {
        if (type == PowerUpType.RunMine)
        {
            actionSequence = actionSequence +1000;
        }

        if (!CheckAvailabilityHitPowerup(actionSequence))
        {
            return;
        }

        hitSequence.Add(actionSequence);

        switch (type)
        {
            case PowerUpType.RunFreeze:
                ApplyPowerUpUsage(PowerUpType.RunFreeze);
                GameFlowInfo.Instance.SetNewItemWithTwo(powerupUserID, playerID, PowerUpType.RunFreeze);
                break;
            case PowerUpType.RunMine:
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.death));
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.explosion));
                GameFlowInfo.Instance.SetNewItemWithTwo(powerupUserID, playerID, PowerUpType.RunMine);
                ManipulateVelocity(0f);
                break;
            case PowerUpType.RunLightning:
                // Lightning is skipped while IsProtected, but its sequence number is still
                // recorded above.
                if (!IsProtected)
                {
                    ApplyPowerUpUsage(PowerUpType.RunLightning);
                    GameFlowInfo.Instance.SetNewItemWithTwo(powerupUserID, playerID, PowerUpType.RunLightning);
                }
                break;
            case PowerUpType.RunMagnet:
                // The magnet is refused only when its user ranks ahead (a lower Rank number) and
                // is less than 5 units away horizontally. With the user at rank 1 and this player
                // at rank 3, a gap of 3 refuses it and a gap of 6 applies it. A user ranked behind
                // always applies it.
                object[] args = new object[]{ powerupUserID };
                Player powerUpUser = FunRaceGameController.Instance.GetPlayerWithID(powerupUserID) as Player;
                bool magnetCanApply = true;
                if (powerUpUser.Rank < Rank) {
                    float posDiff = Mathf.Abs(powerUpUser.objectTransform.position.x - objectTransform.position.x);
                    if (posDiff >= 5f) { 
                        magnetCanApply = true;
                    }
                    else {
                        magnetCanApply = false;
                    }
                }

                if(magnetCanApply) {
                    ApplyPowerUpUsage(PowerUpType.RunMagnet, args);
                    GameFlowInfo.Instance.SetNewItemWithTwo(powerupUserID, playerID, PowerUpType.RunMagnet);
                }
                break;
            case PowerUpType.RunSaw:
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.death));
                GameFlowInfo.Instance.SetNewItemWithTwo(powerupUserID, playerID, PowerUpType.RunSaw);
                ManipulateVelocity(0f);
                break;
            case PowerUpType.RunMissile:
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.death));
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.explosion));
                GameFlowInfo.Instance.SetNewItemWithTwo(powerupUserID, playerID, PowerUpType.RunMissile);
                ManipulateVelocity(0f);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Tints the skeleton and this player's ruler entry with the same colour.
    /// </summary>
    private void ChangeCharacterColor(Color color)
    {
        CharacterSprite.skeleton.SetColor(color);
        RulerManager.Instance.ChangeCharacterColor(playerID, color);
    }

    /// <summary>
    /// Passes true as the second argument to each ability's Stop, unlike the call in FinishGame.
    /// </summary>
    public override void StopPlayerAbilities(float stopTime)
    {
        foreach (PlayerAbility playerAbility in abilities)
        {
            playerAbility.Stop(stopTime, true);
        }
    }

    /// <summary>
    /// Leaving a ground collider counts as going airborne only if no ground lies within one
    /// collider height, or it is more than half the height plus 0.15 below; with height 2 that
    /// means more than 1.15. Leaving one ground piece while another is still under the feet
    /// therefore does not count.
    /// </summary>
    void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.CompareTag("Ground"))
        {
            RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector3.down, colliderHeight, lm);
            if (hit.collider == null || (hit.collider != null && objectTransform.position.y - hit.point.y > colliderHeight / 2f + .15f))
            {
                OnGroundFunc(false);
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.dust));
            }

        }
    }

    /// <summary>
    /// Landing counts only when the player was airborne and the first contact lies below the
    /// center, so touching a wall side or ceiling does not ground the player. For the controlled
    /// player, an impact with relative vertical speed of 12 or more shakes the camera by that
    /// amount; otherwise dust is shown.
    /// </summary>
    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.CompareTag("Ground"))
        {
            if (onGround == false)
            {
                if (col.contacts[0].point.y < objectTransform.position.y)
                {
                    OnGroundFunc(true);
                    if (col.relativeVelocity.y >= 12f && controlling)
                    {
                        CameraMovementManager.instance.Shake(col.relativeVelocity.y);
                        visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.fallEffect));
                    }
                    else
                    {
                        visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.dust));
                    }
                }
            } 
        }
    }



    /// <summary>
    /// Clears vertical speed before the upward impulse of 15, so a paddle launch gives the same
    /// lift whatever the fall speed was.
    /// </summary>
    void OnEnterPaddle()
    {
        ObjectRigidbody.velocity = new Vector2(ObjectRigidbody.velocity.x, 0);
        ObjectRigidbody.AddForce(new Vector2(0, 15), ForceMode2D.Impulse);
        ChangeCharacterMotionState(SpineAnimationTypes.jump);
        FunRaceSounds.AudioController.Instance.PlaySound(SoundTypes.paddleJump,transform.position);
    }

    /// <summary>
    /// Applies a rightward force of 1000 in the default force mode, shows the ghost effect and
    /// plays the speeder sound.
    /// </summary>
    void OnEnterAccelerator()
    {
        ObjectRigidbody.AddForce(new Vector2(1000, 0));
        visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.ghostEffect,true,1f));
        FunRaceSounds.AudioController.Instance.PlaySound(SoundTypes.speeder, transform.position);
    }

    /// <summary>
    /// The AI passes aiControl to skip CanInput, but nobody can act after reaching the end point.
    /// The 1 is the jump count handed to every ability.
    /// </summary>
    public void UpButtonClicked(bool aiControl = false)
    {
        if (!CanInput() && !aiControl)
            return;

        if (IsReachedEndPoint)
        {
            return;
        }

        foreach (PlayerAbility playerAbility in abilities)
        {
            playerAbility.UpButtonClicked(1);
        }
    }

    public void DownButtonClicked(bool aiControl = false)
    {
        if (!CanInput() && !aiControl)
            return;

        if (IsReachedEndPoint)
        {
            return;
        }

        foreach (PlayerAbility playerAbility in abilities)
        {
            playerAbility.DownButtonClicked();
        }
    }

    /// <summary>
    /// Uses the held power-up with power-up ID 0 and plays the trigger sound; without a power-up
    /// nothing happens.
    /// </summary>
    public void PowerupButtonClicked(bool aiControl = false)
    {
        if (!CanInput() && !aiControl)
            return;

        if (IsReachedEndPoint)
        {
            return;
        }

        if (HasPowerup())
        {
            BasePowerupManager.Instance.UsePowerUp(currentPowerUp, playerID, 0);
            FunRaceSounds.AudioController.Instance.PlaySound(SoundTypes.powerUpButtonTriggered, objectTransform.position);
        }
    }

    /// <summary>
    /// Replays a jump of the given count on every ability, with no input or game-state check;
    /// remote replays come through here.
    /// </summary>
    public void Jump(int jumpCount)
    {
        foreach (PlayerAbility playerAbility in abilities)
        {
            playerAbility.UpButtonClicked(jumpCount);
        }
    }
    public void RemoteJump(int jumpCount, int actionSequence)
    {
        jumpActions.Add(actionSequence);
        Jump(jumpCount);
    }

    /// <summary>
    /// Rejects a sequence number already seen or lower than the last one appended. With the list 0,
    /// 3, both 3 and 2 are rejected and 5 is accepted.
    /// </summary>
    public bool CheckForJumpButton(int actionSequence)
    {
        if (jumpActions.Contains(actionSequence) || jumpActions[jumpActions.Count - 1] > actionSequence)
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// Unchecked slide replay, the counterpart of Jump.
    /// </summary>
    public void Slide()
    {
        foreach (PlayerAbility playerAbility in abilities)
        {
            playerAbility.DownButtonClicked();
        }
    }
    public void RemoteSlide(int actionSequence)
    {
        slideActions.Add(actionSequence);
        Slide();
    }

    public bool CheckForSlide(int actionSequence)
    {
        if (slideActions.Contains(actionSequence) || slideActions[slideActions.Count - 1] > actionSequence)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Guarded again here so direct callers also get the once-per-sequence rule. The power-up is
    /// created with the sender's player and power-up IDs.
    /// </summary>
    public void CreateRemotePlayerPowerup(PowerUpType type, int playerID, int powerupID, int actionSequence)
    {
        if (!CheckAvailabilityCreatePowerup(actionSequence))
        {
            return;
        }
        createSequence.Add(actionSequence);
        BasePowerupManager.Instance.UsePowerUp(type, playerID, powerupID);
    }

    public bool CheckAvailabilityCreatePowerup(int sequenceNo)
    {
        if (createSequence.Contains(sequenceNo))
        {
            return false;
        }
        return true;
    }

    public bool CheckAvailabilityHitPowerup(int sequenceNo)
    {
        if (hitSequence.Contains(sequenceNo))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Every ability must allow the jump; an empty list allows it.
    /// </summary>
    public bool CanJump()
    {
        foreach (PlayerAbility pa in abilities)
        {
            if (!pa.CanJump())
            {
                return false;
            }
        }

        return true;
    }

    public bool CanSlide()
    {
        foreach (PlayerAbility pa in abilities)
        {
            if (!pa.CanSlide())
            {
                return false;
            }
        }

        return true;
    }

    #region Character State & Animation

    /// <summary>
    /// Only a real change goes through. The field is set first so abilities see the new state in
    /// PlayerStateChanged, then the animation switches.
    /// </summary>
    public override void ChangeCharacterMotionState(SpineAnimationTypes state)
    {
        if (_currentCharacterAnimationState != state)
        {
            CharacterMotionState = state;
            ChangeCharacterState(state);
            AnimController.ChangeAnimationState(state);
        }
    }

    //change characterStates depends on the Player skill sets
    private void ChangeCharacterState(SpineAnimationTypes characterState)
    {
        for (int i = 0; i < abilities.Count; i++)
        {
            abilities[i].PlayerStateChanged();
        }
    }

    #endregion

    public void SetOnGround(bool value)
    {
        onGround = value;
    }

    public bool GetOnGround()
    {
        return onGround;
    }

    /// <summary>
    /// Freezes physics and picks win for first place, fail for last (the player count) and idle
    /// otherwise. It then stands the player on its platform, raised by half the collider height so
    /// the feet rest on it. Only places 1 to 3 stay visible, and the background parallax is
    /// stopped.
    /// </summary>
    public override void OnPodium(Places place)
    {
        shadow.gameObject.SetActive(false);
        ObjectRigidbody.simulated = false;
        SetRank(finishPlace);

        if (place.position == 1)
        {
            AnimController.ChangeAnimationState(SpineAnimationTypes.win);
        }
        else if (place.position == FunRaceGameController.Instance.players.Count)
        {
            AnimController.ChangeAnimationState(SpineAnimationTypes.fail);
        }
        else
        {
            AnimController.ChangeAnimationState(SpineAnimationTypes.idle);
        }

        objectTransform.position = FunRaceGameController.Instance.LevelBuilder.GetPlayerPlatformPosition(place.position);
        objectTransform.position += new Vector3(0, colliderHeight / 2f);
        SetFinishText();
        if (place.position > 3 || place.position < 1)
        {   
            gameObject.SetActive(false);
        }
        FunRaceGameController.Instance.ParallaxController.SetBackgroundParallaxSpeed(0);
    }

    /// <summary>
    /// Builds a 20-byte jump packet: type, sequence number, player ID and jump count, then position
    /// x, y and velocity x, y as 4-byte floats from offset 4. The byte casts keep the low eight
    /// bits, so sequence 256 goes out as 0. The same buffer is sent over both UDP and TCP.
    /// </summary>
    public void SendJumpMessage(int jumpCount) {
        if (!CanSendDataToServer())
            return;
        
        byte[] buffer = new byte[20];
        buffer[0] = (byte)GameClientMessageType.ControlButton3Down;
        buffer[1] = (byte)jumpSequence++;
        buffer[2] = (byte)playerID;
        buffer[3] = (byte)jumpCount;
        byte[] bufferPosX = BitConverter.GetBytes(objectTransform.position.x);
        byte[] bufferPosY = BitConverter.GetBytes(objectTransform.position.y);
        byte[] bufferVelX = BitConverter.GetBytes(ObjectRigidbody.velocity.x);
        byte[] bufferVelY = BitConverter.GetBytes(ObjectRigidbody.velocity.y);
        for (int i = 0; i < 4; i++) {
            buffer[i + 4] = bufferPosX[i];
        }
        for (int i = 0; i < 4; i++) {
            buffer[i + 8] = bufferPosY[i];
        }
        for (int i = 0; i < 4; i++) {
            buffer[i + 12] = bufferVelX[i];
        }
        for (int i = 0; i < 4; i++) {
            buffer[i + 16] = bufferVelY[i];
        }

        SocketUDP.Instance.SendByte(InGameActionNumber, buffer);
        SocketTCP.Instance.SendByte(InGameActionNumber, buffer);
    }

    /// <summary>
    /// 19-byte slide packet with no count byte, so the four floats start at offset 3 and end at
    /// byte 18.
    /// </summary>
    public void SendSlideMessage() {
        if (!CanSendDataToServer())
            return;

        byte[] buffer = new byte[19];
        buffer[0] = (byte)GameClientMessageType.ControlButton2Down;
        buffer[1] = (byte)slideSequence++;
        buffer[2] = (byte)playerID;
        byte[] bufferPosX = BitConverter.GetBytes(objectTransform.position.x);
        byte[] bufferPosY = BitConverter.GetBytes(objectTransform.position.y);
        byte[] bufferVelX = BitConverter.GetBytes(ObjectRigidbody.velocity.x);
        byte[] bufferVelY = BitConverter.GetBytes(ObjectRigidbody.velocity.y);
        for (int i = 0; i < 4; i++) {
            buffer[i + 3] = bufferPosX[i];
        }
        for (int i = 0; i < 4; i++) {
            buffer[i + 7] = bufferPosY[i];
        }
        for (int i = 0; i < 4; i++) {
            buffer[i + 11] = bufferVelX[i];
        }
        for (int i = 0; i < 4; i++) {
            buffer[i + 15] = bufferVelY[i];
        }

        SocketUDP.Instance.SendByte(InGameActionNumber, buffer);
        SocketTCP.Instance.SendByte(InGameActionNumber, buffer);
    }

    /// <summary>
    /// Same layout as the jump packet, with the power-up type in byte 3 and the powerupUseActionNo
    /// counter as the sequence.
    /// </summary>
    public override void SendPowerupUse(PowerUpType type, int powerupID) {
        if (!CanSendDataToServer())
            return;

        byte[] buffer = new byte[20];
        buffer[0] = (byte)GameClientMessageType.ControlButton1Down;
        buffer[1] = (byte)powerupUseActionNo++;
        buffer[2] = (byte)playerID;
        buffer[3] = (byte)type;
        byte[] bufferPosX = BitConverter.GetBytes(objectTransform.position.x);
        byte[] bufferPosY = BitConverter.GetBytes(objectTransform.position.y);
        byte[] bufferVelX = BitConverter.GetBytes(ObjectRigidbody.velocity.x);
        byte[] bufferVelY = BitConverter.GetBytes(ObjectRigidbody.velocity.y);
        for (int i = 0; i < 4; i++) {
            buffer[i + 4] = bufferPosX[i];
        }
        for (int i = 0; i < 4; i++) {
            buffer[i + 8] = bufferPosY[i];
        }
        for (int i = 0; i < 4; i++) {
            buffer[i + 12] = bufferVelX[i];
        }
        for (int i = 0; i < 4; i++) {
            buffer[i + 16] = bufferVelY[i];
        }

        SocketUDP.Instance.SendByte(InGameActionNumber, buffer);
        SocketTCP.Instance.SendByte(InGameActionNumber, buffer);
    }

    /// <summary>
    /// 21-byte hit packet: type, hit counter, this player's ID, power-up type and the passed owner
    /// ID, then the four floats from offset 5.
    /// </summary>
    public override void SendHitMessage(PowerUpType type, int id, int powerupID) {
        if (!CanSendDataToServer())
            return;
            
        byte[] buffer = new byte[21];
        buffer[0] = (byte)GameClientMessageType.HitPowerUp;
        buffer[1] = (byte)powerupHitActionNo++;
        buffer[2] = (byte)playerID;
        buffer[3] = (byte)type;
        buffer[4] = (byte)id;
        byte[] bufferPosX = BitConverter.GetBytes(objectTransform.position.x);
        byte[] bufferPosY = BitConverter.GetBytes(objectTransform.position.y);
        byte[] bufferVelX = BitConverter.GetBytes(ObjectRigidbody.velocity.x);
        byte[] bufferVelY = BitConverter.GetBytes(ObjectRigidbody.velocity.y);
        for (int i = 0; i < 4; i++) {
            buffer[i + 5] = bufferPosX[i];
        }
        for (int i = 0; i < 4; i++) {
            buffer[i + 9] = bufferPosY[i];
        }
        for (int i = 0; i < 4; i++) {
            buffer[i + 13] = bufferVelX[i];
        }
        for (int i = 0; i < 4; i++) {
            buffer[i + 17] = bufferVelY[i];
        }

        SocketUDP.Instance.SendByte(InGameActionNumber, buffer);
        SocketTCP.Instance.SendByte(InGameActionNumber, buffer);
    }

    /// <summary>
    /// 17-byte position packet with no type byte: the player ID, then the four floats from offset
    /// 1. It is sent over UDP only, with 5001 passed where the action packets pass
    /// InGameActionNumber.
    /// </summary>
    private void SendPositionInfo() {
        if (!CanSendDataToServer())
            return;

        byte[] buffer = new byte[17];
        buffer[0] = (byte)playerID;
        byte[] bufferPosX = BitConverter.GetBytes(objectTransform.position.x);
        byte[] bufferPosY = BitConverter.GetBytes(objectTransform.position.y);
        byte[] bufferVelX = BitConverter.GetBytes(ObjectRigidbody.velocity.x);
        byte[] bufferVelY = BitConverter.GetBytes(ObjectRigidbody.velocity.y);
        for (int i = 0; i < 4; i++)
        {
            buffer[i + 1] = bufferPosX[i];
        }
        for (int i = 0; i < 4; i++)
        {
            buffer[i + 5] = bufferPosY[i];
        }
        for (int i = 0; i < 4; i++)
        {
            buffer[i + 9] = bufferVelX[i];
        }
        for (int i = 0; i < 4; i++)
        {
            buffer[i + 13] = bufferVelY[i];
        }

        SocketUDP.Instance.SendByte(5001, buffer);
    }

    /// <summary>
    /// Decelerates forward motion only. Each fixed step keeps 96 to 98 percent of the x speed, so 5
    /// becomes about 4.85. Once the speed drops below 0.1 it snaps to 0 and idle plays.
    /// </summary>
    private void SlowDownAndStop()
    {
        Vector2 velocity = ObjectRigidbody.velocity;
        if (velocity.x <= 0f)
            return;

        velocity.x *= UnityEngine.Random.Range(0.96f, 0.98f);
        if (velocity.x < 0.1f)
        {
            velocity.x = 0f;
			AnimController.ChangeAnimationState(SpineAnimationTypes.idle);
        }

        ObjectRigidbody.velocity = velocity;
    }

    public void AddEffectedPowerUp(PowerUp powerUp)
    {
        _effectedPowerUps.Add(powerUp);
    }

    public void RemoveEffectedPowerUp(PowerUp powerUp)
    {
        if(_effectedPowerUps.Contains(powerUp))
            _effectedPowerUps.Remove(powerUp);
    }

    public Transform GetTransform()
    {
        return objectTransform;
    }
    
    public FunRaceCommons.ECharacterType GetCharacterType()
    {
        return _characterType;
    }
    
    public void SetCharacterType(FunRaceCommons.ECharacterType type)
    {
        _characterType = type;
    }

    private float _maxSpeed = 10;

    /// <summary>
    /// AI players get the max speed scaled by their AI's slow-down weight; others get the plain
    /// value, which is 10 by default.
    /// </summary>
    public float GetMaxSpeed()
    {
        if (isAIPlayer)
            return _maxSpeed * ai.GetSlowDownWeight();
        else
            return _maxSpeed;
    }
    
    public void SetMaxSpeed(float maxSpeed)
    {
        _maxSpeed = maxSpeed;
    }

    [SerializeField] private float _jumpForce = 350f;

    public float GetJumpForce()
    {
        return _jumpForce;
    }
    
    public void SetJumpForce(float jumpForce)
    {
        _jumpForce = jumpForce;
    }

    public override void ChangeColliderSharedMaterial(PhysicsMaterial2D sharedMaterial)
    {
        _collider.sharedMaterial = sharedMaterial;
    }

    /// <summary>
    /// Switches this player to bot control mid-race using the current botLevel.
    /// </summary>
    public override void TurnToBot()
    {
        ai = new RunAI(this);
        ai.SetBotLevel(botLevel);
        ai.ChangeAILevel(botLevel);
        isAIPlayer = true;
    }

    /// <summary>
    /// Clears all four applied-sequence lists, then reseeds the jump and slide lists with 0 so
    /// their last-element checks still have an element.
    /// </summary>
    public override void DeleteAllActionSequenceNo()
    {
        jumpActions.Clear();
        slideActions.Clear();
        createSequence.Clear();
        hitSequence.Clear();

        jumpActions.Add(0);
        slideActions.Add(0);
    }

    /// <summary>
    /// Needs ai to exist, which means ObjectStart ran for an AI player or TurnToBot was called.
    /// </summary>
    public override void SetAIAbilities(int level)
    {
        ai.ChangeAILevel(level);
        ai.SetControlledPlayer();
    }

    public override AIBase GetControllerAI()
    {
        return ai;
    }

    /// <summary>
    /// Runs once per frame. While the player barely moves (under 0.2 when idle, under 0.1 when
    /// running), timePassed grows by half the frame time. Reaching 0.5 therefore takes about one
    /// second, or 60 frames at 60 frames per second. If InGame, CheckCurrentObstacle then looks for
    /// the cause. An x speed above 0.1 resets the timer and, after a jump hint, reports the jump as
    /// done.
    /// </summary>
    IEnumerator CheckButtonTutorialSteps()
    {
        Vector3 lastPos = objectTransform.position;
        while (true)
        {
            float deltaDist = Mathf.Abs((objectTransform.position - lastPos).magnitude);
            if( (deltaDist < 0.2f && CharacterMotionState == SpineAnimationTypes.idle) || (deltaDist < 0.1f && CharacterMotionState == SpineAnimationTypes.run) ) {
                timePassed = timePassed + 0.5f * Time.deltaTime;
                if (FunRaceGameController.Instance.FunRaceGameState == GameState.InGame && timePassed >= 0.5f)
                {
                    CheckCurrentObstacle();
                    timePassed = 0;
                }
            }
            else
            {
                if (tutorialFacingWall)
                {
                    if (Math.Abs(ObjectRigidbody.velocity.x) > 0.1f)
                    {
                        tutorialFacingWall = false;
                        jumpButtonAnimating = false;
                        EventManager.Instance.SetUpButtonClicked();
                        timePassed = 0;
                    }
                }
                else
                {
                    if (Math.Abs(ObjectRigidbody.velocity.x) > 0.1f)
                    {
                        timePassed = 0;
                    }    
                }
            }
            lastPos = objectTransform.position;

            yield return null;
        }
    }

    /// <summary>
    /// Finds the object in front (upper ray first, center ray as fallback) and the object below the
    /// feet. If they differ, the slide hint starts. If they are the same object, the jump hint
    /// starts and tutorialFacingWall is set so later movement can clear it. Each hint starts only
    /// if it is not already animating.
    /// </summary>
    private void CheckCurrentObstacle() {
        GameObject wallObj = null, groundObj = null;

        RaycastHit2D frontWall = Physics2D.Raycast((transform.position + new Vector3(0, rayColliderHeight / 2 - .1f, 0)), Vector2.right * 2, colliderWidth / 2f + .2f, lm);
        if (frontWall.collider != null) {
            wallObj = frontWall.transform.gameObject;
        }
        else {
            RaycastHit2D upperFrontWall = Physics2D.Raycast((transform.position), Vector2.right, colliderWidth / 2f + .2f, lm);
            if (upperFrontWall.collider != null) {
                wallObj = upperFrontWall.transform.gameObject;
            }
        }

        RaycastHit2D groundDetect = Physics2D.Raycast((transform.position - new Vector3(0, rayColliderHeight / 2 + .1f, 0)), Vector2.down, Mathf.Infinity, lm);
        if (groundDetect.collider != null) {
            groundObj = groundDetect.transform.gameObject;
        }

        if(groundObj != null && wallObj != null && wallObj != groundObj && !slideButtonAnimating) {
            slideButtonAnimating = true;
            EventManager.Instance.SetDownButtonAnimate();
            return;
        }
        
        if (groundObj != null && wallObj != null && groundObj == wallObj && !jumpButtonAnimating) {
            jumpButtonAnimating = true;
            EventManager.Instance.SetUpButtonAnimate();
            tutorialFacingWall = true;
            return;
        }
    }
}
