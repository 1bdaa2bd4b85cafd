/*
 * Runs one racer in a rope-swinging race, whether it is steered by local touches, by a local bot
 * (RopeAI) or by messages from the game server. Input handlers check that input is allowed and
 * then pass each press to every RopeAbility in RopePlayerAbilities, which do the actual movement.
 * The local racer sends its actions and its position to the server as small byte packets. Remote
 * actions come back through ParseServerMessage, which drops repeats by their sequence numbers
 * before replaying them. Init has to run first: it reads the lobby entry and then calls
 * ObjectStart, which fetches the components and builds the AI that the per-frame updates use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FunRaceCommons;
using static FunRaceCommons.ButtonCommons;
using FunRaceSounds;
using Spine.Unity.Modules;
using UnityEngine;
using UnityEngine.UI;
#pragma warning disable 168

public class RopePlayer : BasePlayer {

    /// <summary>
    /// Multiplies both speed caps returned by GetMaxSpeedOnGround and GetMaxSpeedOnAir; 1 leaves
    /// them as they are, 1.5 raises a ground cap of 6 to 9.
    /// </summary>
    private float _increaseSizeCofactor = 1;
    private bool _willBeDeleted;

    public CapsuleCollider2D _collider;
    private bool _isRopeAttached = false;

    public List<RopeAbility> RopePlayerAbilities;

    public float rayColliderHeight;
    public bool jumpHelp;

    public Sprite playerRulerImage;

    private float defaultOffsetY, smallOffsetY;

    private Vector3 _defaultSpeedEffectPosition = new Vector3(-0.4f, -1.32f, 0f);
    private Vector3 _sizeUpSpeedEffectPosition = new Vector3(-0.56f, -2.63f, 0f);

    [SerializeField] private List<PowerUpType> _specialPowerUpList;
    [SerializeField] List<PowerUp> _effectedPowerUps;

    SkeletonGhost ghost;

    /// <summary>
    /// Two-point start/end pair; ObjectStart allocates it and SetThrowingPositionLimits replaces
    /// it.
    /// </summary>
    Vector3[] _ropeThrowingLimits;
    public SwingAbility swingAbility;

    [Header("ROPE STRECHING FORCE")]
    [SerializeField] private float _ropeStrechingForce;

    [SerializeField] protected float _maxSpeedOnGround;
    [SerializeField] protected float _maxSpeedOnAir;

    /// <summary>
    /// The Check... methods use the next three flags together with the action lists further down to
    /// drop server messages they have already applied.
    /// </summary>
    bool buttonTutorialDone = false;
    bool ropeButtonAnimationQueued;
    bool stopRopeButtonAnimationQueued;
    public AudioSource PlayerFootStepAudioSource;
    RopeAI ai;
    private float _bonusJump;
    private float _bonusSwing;

    private float _jumpForce = 200.0f;

    private float _ropeForce = 30.0f;

    bool doPlayerInitialSwing;
    bool isRollOverAnimPlayed;

    /// <summary>
    /// EXTRA_INFO holds the ButtonType of the on-screen button that was pressed. Control3 is the
    /// hold-to-rope button. It clears the tutorial flag ropeButtonAnimating so the tutorial
    /// coroutine can prompt it again on a later airborne stretch.
    /// </summary>
    public override void OnTouchDown(ObbetecTouchEvent touchEvent) {
        ButtonType type = (ButtonType)touchEvent.EXTRA_INFO;

        if (type == ButtonType.Control2Button) {
            JumpButtonClick();
        }
        else if (type == ButtonType.Control3Button) {
            EventManager.Instance.SetUpButtonClicked();
            ropeButtonAnimating = false;
            EventManager.Instance.MoveInputReceived();
            ButtonClickDown();
        }
        else if (type == ButtonType.Control1Button) {
            EventManager.Instance.SpecialInputReceived();
            PowerupButtonClicked();
        }
    }

    /// <summary>
    /// Scales both velocity components by the same factor, so the direction stays the same: a
    /// modifier of 0.5 turns (8, -4) into (4, -2).
    /// </summary>
    public override void ManipulateVelocity(float modifier)
    {
        ObjectRigidbody.velocity = new Vector2(ObjectRigidbody.velocity.x * modifier, ObjectRigidbody.velocity.y * modifier);
    }

    /// <summary>
    /// Only the rope button needs a release event, because its abilities act while it is held down.
    /// </summary>
    public override void OnTouchUp(ObbetecTouchEvent touchEvent) {
        ButtonType type = (ButtonType)touchEvent.EXTRA_INFO;

        if (type == ButtonType.Control3Button) {
            ButtonClickUp();
        }
    }

    public override BasePlayer GetBase()
    {
        return this.transform.GetComponent<BasePlayer>();
    }

    /// <summary>
    /// The ai field is set only for bots, so players that are not bots skip this.
    /// </summary>
    void OnDestroy() {
        if(isAIPlayer && ai != null)
            ai.OnDestroy();
    }

    /// <summary>
    /// The attach sound plays only when the value goes from false to true. Setting the same value
    /// twice, or detaching, makes no sound.
    /// </summary>
    public void SetIsRopeAttached(bool isRopeAttached) {
        if (_isRopeAttached != isRopeAttached) {
            _isRopeAttached = isRopeAttached;
            if (_isRopeAttached) {
                AudioController.Instance.PlaySound(SoundTypes.ropeAttached, objectTransform.position);
            }
        }
    }

    public bool GetIsRopeAttached() {
        return _isRopeAttached;
    }

    /// <summary>
    /// Acts only when the value changes, so calling it every physics step while standing still
    /// plays nothing.
    /// </summary>
    public void SetOnGround(bool val) {
        if (onGround != val) {
            onGround = val;

            if (onGround) {
                AudioController.Instance.PlaySound(SoundTypes.jump, objectTransform.position);
            } else {
                AudioController.Instance.PlaySound(SoundTypes.jump, objectTransform.position);
            }
        }
    }

    /// <summary>
    /// These fixed values overwrite whatever was serialized in the inspector for the same three
    /// fields.
    /// </summary>
    public override void ObjectAwake() {
        base.ObjectAwake();
        _ropeStrechingForce = 20f;
        _maxSpeedOnAir = 12f;
        _maxSpeedOnGround = 6f;
    }

    /// <summary>
    /// initializerList[0] must be a boxed int giving the index into the lobby list. When the
    /// IsEditorMode pref is above zero, slot 1 is used whatever the index is. ObjectStart runs at
    /// the end and builds the AI from botLevel, so botLevel has to be set before that call.
    /// </summary>
    public override void Init(object[] initializerList) {
        int playerIndex = (int)initializerList[0];
        LobbyPlayer lobbyPlayer;

        int isEditorMode;
        isEditorMode = PlayerPrefs.GetInt("IsEditorMode");
        if (isEditorMode <= 0)
        {
           lobbyPlayer = SocketTCP.Instance.playersInLobby[playerIndex];
        }
        else {
           lobbyPlayer = SocketTCP.Instance.playersInLobby[1];
        }
        controlling = lobbyPlayer.IsMyPlayer();
        playerID = lobbyPlayer.GetPlayerID();
        Nickname = lobbyPlayer.GetPlayerName();
        userID = lobbyPlayer.GetUserID();
        PlayerLevel = (byte)lobbyPlayer.GetCharacterLevel();
        SkinID = lobbyPlayer.GetCharacterID();
        AnimController.ChangeSkin(SkinID, PlayerLevel);
        playerRulerImageName = AnimController.GetSkinName(SkinID);
        // Takes the last child of the transform as the marker arrow, so the prefab has to keep
        // that object last.
        arrow = transform.GetChild(transform.childCount - 1).gameObject;

        if (controlling) {
            FunRaceGameController.Instance.ControllingPlayerId = playerID;
            CameraMovementManager.instance.SetFollower(GetComponent<Rigidbody2D>());
            // Only the locally controlled racer gets the camera, the yellow name tag and a high
            // sort order of 20. Other racers are layered by index: index 2 gets 2*3+2 = 8.
            NicknameContainer.color = new Color(255f / 255f, 220f / 255f, 106f / 255f);
            AnimController.SetOrder(20);
        }
        else {
            arrow.SetActive(false);
            NicknameContainer.color = Color.white;
            AnimController.SetOrder(playerIndex * 3 + 2);
            // In a bot game every racer that is not locally controlled is simulated here. In an
            // online game only bots owned by this client become local AI, and other players' bots
            // stay driven by server messages.
            if (SocketTCP.Instance.IsBotGame()) {
                isAIPlayer = true;
            }
            if (!SocketTCP.Instance.IsBotGame()) {
                if(lobbyPlayer.IsBotPlayer()) {
                    // This compares against ControllingPlayerId as it stands now. That value is
                    // written when the controlling racer's own Init runs, so that racer has to be
                    // set up first for the match to succeed.
                    if(lobbyPlayer.BotOwnerID() == FunRaceGameController.Instance.ControllingPlayerId) {
                        FunRaceGameController.Instance.ControllingBotId = lobbyPlayer.GetPlayerID();
                        isAIPlayer = true;
                    }
                }
            }
        }
        
        if (isAIPlayer) {
            botLevel = (byte)lobbyPlayer.GetBotLevel();

        }
        ObjectStart();
    }

    /// <summary>
    /// The bot's slow-down weight and the size factor multiply the base cap together. For example 6
    /// * 0.8 * 1.5 = 7.2. Calling this on a bot before ObjectStart has built ai throws.
    /// </summary>
    public float GetMaxSpeedOnGround() {
        if (isAIPlayer) {
            return _maxSpeedOnGround * ai.GetSlowDownWeight() * _increaseSizeCofactor;
        }
        else {
            return _maxSpeedOnGround * _increaseSizeCofactor;
        }
    }

    /// <summary>
    /// PlayerFinish and PowerUpToTake are handled first and return. Every action message is checked
    /// against its own history before it is applied. Position and velocity are synced from the
    /// message before the action is replayed, so the remote copy acts from the sender's state.
    /// </summary>
    public override void ParseServerMessage(GameServerMessage message) {
        if(message.type == GameServerMessageType.PlayerFinish) {
            FinishGame(message.finishTime);
            return;
        }
        if (message.type == GameServerMessageType.PowerUpToTake) {
            PowerUpBoxManager.Instance.SetPowerupBoxCollected(message.powerupBoxID);
            return;
        }
        if (message.type == GameServerMessageType.None) {
        }
        else if (message.type == GameServerMessageType.PositionUpdate) {
            UpdatePosAndVelocity(message);
        }
        else if (message.type == GameServerMessageType.PlayerFinish) {
            OnRemoteFinish(message.finishTime);
        }
        else if (message.type == GameServerMessageType.ControlButton3Down) {
            // A duplicate or out-of-order press is ignored whole, including its position update,
            // so a stale packet cannot pull the racer back.
            if (CheckForButtonClickDownAction(message.actionSequenceNo)) {
                UpdatePosAndVelocity(message);
                RemoteButtonClickDown(message.actionSequenceNo);
            }
        }
        else if (message.type == GameServerMessageType.ControlButton3Up) {
            if (CheckForButtonClickUpAction(message.actionSequenceNo)) {
                UpdatePosAndVelocity(message);
                RemoteButtonClickUp(message.actionSequenceNo);
            }
        }
        else if (message.type == GameServerMessageType.ControlButton2Down) {
            if (CheckForJumpButtonAction(message.actionSequenceNo)) {
                UpdatePosAndVelocity(message);
                RemoteJumpButton(message.actionSequenceNo);
        }
        }
        else if (message.type == GameServerMessageType.ControlButton1Down) {
            if (CheckAvailabilityCreatePowerup(message.actionSequenceNo)) {
                UpdatePosAndVelocity(message);
                CreateRemotePlayerPowerup((PowerUpType)message.powerupType, message.playerID, message.powerupID, message.actionSequenceNo);
            }

        }
        else if (message.type == GameServerMessageType.HitPowerUp) {
            // The position is not synced for hits. OnRemoteHit checks the sequence number again
            // after shifting mine numbers.
            if (CheckAvailabilityHitPowerup(message.actionSequenceNo)) {
                OnRemoteHit((PowerUpType)message.powerupType, message.powerupID, message.hitOwner, message.actionSequenceNo);
            }
        }
        else if (message.type == GameServerMessageType.PlayerFinish) {
            OnRemoteFinish(message.finishTime);
        }
    }

    /// <summary>
    /// Every component lookup and every saved size is done here, so DecreaseColliderSize,
    /// SetDefaultColliderSize and the ground checks need this to have run first.
    /// </summary>
    public override void ObjectStart() {
        base.ObjectStart();

        _ropeThrowingLimits = new Vector3[2];

        _specialPowerUpList = new List<PowerUpType>();
        _effectedPowerUps = new List<PowerUp>();
        swingAbility = GetComponent<SwingAbility>();
        SetIsRopeAttached(false);
        _collider = GetComponent<CapsuleCollider2D>();
        objectTransform = GetComponent<Transform>();

        ghost = GetComponentInChildren<SkeletonGhost>();

        // The collider size read at start becomes the reference for all later resizing. If the
        // collider is resized before this call, that size becomes the new default.
        colliderHeight = _collider.size.y;
        colliderWidth = _collider.size.x;
        rayColliderHeight = colliderHeight;

        defaultOffsetY = _collider.offset.y;
        smallOffsetY = 0;

        SetJumpHelp(true);

        InitAbilities();
        InitPlayerPhysicsMaterial();

        if (isAIPlayer) {
            ai = new RopeAI(this);
            ai.ChangeAILevel(botLevel);
        }

        // The swing itself is started on the first in-game ObjectUpdate rather than here, because
        // the game state may not yet be InGame when the racer starts.
        doPlayerInitialSwing = true;
    }
    

    /// <summary>
    /// The coroutine is started by name so StopCoroutine("CheckButtonTutorialSteps") can stop it,
    /// because Unity stops a coroutine by name only if it was started by name. The first run waits
    /// 4.5 s before prompting.
    /// </summary>
    public override void StartTutorialButtonChecks() {
        stopRopeButtonAnimationQueued = false;
        EventManager.OnMoveInputReceived += HoldMovementButtonAnimations;
        EventManager.OnSpecialInputReceived += ResumeMovementButtonAnimations;
        StartCoroutine("CheckButtonTutorialSteps", true);
    }

    /// <summary>
    /// Removes itself from the event, so the tutorial pauses on the first move input only.
    /// </summary>
    void HoldMovementButtonAnimations() {
        EventManager.OnMoveInputReceived -= HoldMovementButtonAnimations;
        StopCoroutine("CheckButtonTutorialSteps");
    }

    /// <summary>
    /// Starts the prompts again without the initial delay once special input arrives. It also
    /// removes itself, so it fires only once.
    /// </summary>
    void ResumeMovementButtonAnimations() {
        EventManager.OnSpecialInputReceived -= ResumeMovementButtonAnimations;
        StartCoroutine("CheckButtonTutorialSteps", false);
    }

    float timePassed;
    bool onGroundChecked = false;

    bool jumpButtonAnimating = false;
    bool ropeButtonAnimating = false;
    bool specialButtonAnimating = false;

    /// <summary>
    /// Loops once per frame. While on the ground it prompts the jump button, and while airborne it
    /// prompts the rope button. timePassed grows by half of deltaTime, so the 0.3 threshold takes
    /// about 0.6 s and the 0.1 threshold about 0.2 s. Any change between ground and air resets the
    /// timer.
    /// </summary>
    IEnumerator CheckButtonTutorialSteps(bool wait) {
        if(wait)
            yield return new WaitForSeconds(4.5f);
        while(true) {
            if (OnGround && !onGroundChecked) {
                onGroundChecked = true;
                timePassed = 0f;
            } else if (!OnGround && onGroundChecked) {
                onGroundChecked = false;
                if (jumpButtonAnimating)
                    EventManager.Instance.SetDownButtonClicked();
                jumpButtonAnimating = false;
                timePassed = 0f;
            }

            if (OnGround) {
                timePassed += 0.5f * Time.deltaTime;
                if (FunRaceGameController.Instance.FunRaceGameState ==  GameState.InGame
                    && timePassed >= 0.3f
                    && !jumpButtonAnimating) {
                    jumpButtonAnimating = true;
                    EventManager.Instance.SetDownButtonAnimate();
                    timePassed = 0f;
                }
            } else {
                timePassed += 0.5f * Time.deltaTime;
                if (FunRaceGameController.Instance.FunRaceGameState ==  GameState.InGame
                    && timePassed >= 0.1f
                    && !ropeButtonAnimating) {

                    ropeButtonAnimating = true;
                    EventManager.Instance.SetUpButtonAnimate();
                    timePassed = 0f;
                }
            }
            yield return null;
        }
    }



    /// <summary>
    /// These two lists hold the sequence numbers of applied powerup uses and hits. They are tested
    /// only with Contains, so unlike the button lists they need no seed value.
    /// </summary>
    List<int> createSequence = new List<int>();
    List<int> hitSequence = new List<int>();

    /// <summary>
    /// Shifts the shared random value by this racer's position in the players list, so racers get
    /// different starting powerups, and wraps it into enum values 101 to 104. With rnd 6 and index
    /// 1 the result is (6+1)%4+101 = 104.
    /// </summary>
    public void SetFirstPowerup(int rnd) {
        rnd = (rnd + FunRaceGameController.Instance.players.IndexOf(this)) % 4 + 101;
        currentPowerUp = (PowerUpType)rnd;
        PowerupUIController.Instance.SetPowerupSprite(currentPowerUp, isAIPlayer);
    }
    void InitAbilities() {
        foreach (RopeAbility ability in RopePlayerAbilities) {
            ability.InitAbility(this);
            ability.AbilityStart();
        }
    }

    /// <summary>
    /// Each racer gets its own new material with no friction or bounce, so sliding and landing come
    /// only from the abilities' forces.
    /// </summary>
    void InitPlayerPhysicsMaterial() {
        PhysicsMaterial2D pMaterial = new PhysicsMaterial2D();
        pMaterial.friction = 0f;
        pMaterial.bounciness = 0f;
        _collider.sharedMaterial = pMaterial;
    }

    /// <summary>
    /// After the finish line, once the racer stops rising, one landing animation is picked. If
    /// ground is more than 2 units below, within a 25-unit ray, it rolls over. If it is standing,
    /// it plays finish. Otherwise it falls. FinishGame clears isRollOverAnimPlayed so this choice
    /// happens once per finish.
    /// </summary>
    public override void ObjectFixedUpdate() {

        if(IsReachedEndPoint){
           Vector2 v = ObjectRigidbody.velocity;
            if(!isRollOverAnimPlayed && v.y <= 0) {
                isRollOverAnimPlayed = true;
                RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, 25f, lm);

                if(hit.collider != null && transform.position.y - hit.point.y > 2f) {
                    AnimController.ChangeAnimationState(SpineAnimationTypes.rollOver);
                }
                else if(NewGroundCheck()) {
                    AnimController.ChangeAnimationState(SpineAnimationTypes.finish);
                }
                else {
                    AnimController.ChangeAnimationState(SpineAnimationTypes.airFall);
                }
            }
        }
        if (FunRaceGameController.Instance.FunRaceGameState != GameState.InGame || IsReachedEndPoint) return;

        foreach (RopeAbility ability in RopePlayerAbilities) {
            ability.AbilityFixedUpdate();
        }
        // Position is sent on every second fixed step. With Unity's default 0.02 s fixed step that
        // is 25 packets a second.
        fixedFrameCount++;
        if (fixedFrameCount % 2 == 0) {
            SendPositionInfo();
        }
    }

    int fixedFrameCount = 0;

    /// <summary>
    /// Runs the slow-down before the game-state check so a finished racer keeps slowing to a halt.
    /// </summary>
    public override void ObjectUpdate() {
        if (IsReachedEndPoint) {
            SlowDownAndStop();
        }

        if (FunRaceGameController.Instance.FunRaceGameState != GameState.InGame || IsReachedEndPoint) return;

        if(doPlayerInitialSwing) {
            swingAbility.InitialSwingSequence();
            doPlayerInitialSwing = false;
        }

        // The bot makes its decisions before the abilities update, so presses it issues this frame
        // are applied in the same frame.
        if (isAIPlayer) {
            ai.MyUpdate();
        }
      

        foreach (RopeAbility ability in RopePlayerAbilities) {
            ability.AbilityUpdate();
        }
    }

    /// <summary>
    /// Local input is accepted only while the racer is alive and the race is running. The aiControl
    /// flag on the input methods skips this check.
    /// </summary>
    bool CanInput() {
        return GetIsAlive() && FunRaceGameController.Instance.FunRaceGameState == GameState.InGame;
    }

    public void CutTheRope() {
        if(stopRopeButtonAnimationQueued)
            EventManager.Instance.SetUpButtonClicked();
        swingAbility.CutTheRope();
    }
    /// <summary>
    /// Marking the racer as finished stops its updates and makes ObjectUpdate slow it down. A later
    /// FinishGame call then stops at its guard and records no finish time.
    /// </summary>
    public override void DisconnectPlayer() {
        isDisconnected = true;
        IsReachedEndPoint = true;
    }

    /// <summary>
    /// The play count is stored and saved only for the local player's first finish. A remote finish
    /// or a repeated call does not change it.
    /// </summary>
    public override void FinishGame(long finishTime) {
        if (controlling && !IsReachedEndPoint) {
            EventManager.Instance.ControlledPlayerFinishTheRace();
            UserDataManager.Instance.userData.AddPlayCount(GameType.Rope);
            UserDataManager.Instance.SaveUserData();
        }
        PlayerFootStepAudioSource.pitch = 0f;
        // The footstep mute above runs before the guard, so calling this again for an
        // already-finished player repeats it. The finish counter, save and the part below are
        // guarded.
        if (IsReachedEndPoint) return;
        this.finishTime = finishTime;
        IsReachedEndPoint = true;
        // Rank comes from BasePlayer and must already be set when the finish arrives for the
        // winner sound to play.
        if (Rank == 1) {
            AudioController.Instance.PlaySound(SoundTypes.gameFinish, objectTransform.position);
        }
        foreach (RopeAbility ability in RopePlayerAbilities) {
            ability.FinishGame();
        }
        isRollOverAnimPlayed = false;
        GameFlowInfo.Instance.SetNewItemWithOne(playerID);
    }

    /// <summary>
    /// Called every frame, so how fast it slows depends on the frame rate. Each frame keeps 95 to
    /// 98 percent of the horizontal speed, so 10 becomes about 9.6. Any horizontal speed below 0.1,
    /// including leftward motion, is set to zero.
    /// </summary>
    void SlowDownAndStop() {
        Vector2 v = ObjectRigidbody.velocity;
        v.x *= UnityEngine.Random.Range(0.95f, 0.98f);
        if (v.x < 0.1f) {
            v.x = 0f;
        }
        ObjectRigidbody.velocity = v;
    }

    public void SetJumpHelp(bool canHelp) {
        jumpHelp = canHelp;
    }

    public void OnRemoteFinish(long finishTime) {
        FinishGame(finishTime);
    }
    /// <summary>
    /// Holds the rope-press sequence numbers applied so far. It starts with 0 so the last entry
    /// always exists when the check reads it.
    /// </summary>
    List<int> throwActions = new List<int>(){0};
    public void ButtonClickDown(bool aiControl = false) {
        if(!CanInput() && !aiControl) return;
        foreach(RopeAbility ability in RopePlayerAbilities) {
            ability.UpButtonMouseDown();
        }
    }
    /// <summary>
    /// The number is recorded before the press is replayed. The replay goes through ButtonClickDown
    /// without aiControl, so a remote press is dropped when CanInput fails.
    /// </summary>
    public void RemoteButtonClickDown(int actionSequence) {
        throwActions.Add(actionSequence);
        ButtonClickDown();
    }
    /// <summary>
    /// A number passes only if it is new and above the last one recorded. With the list {0, 3}, 2
    /// and 3 are rejected and 4 is accepted.
    /// </summary>
    public bool CheckForButtonClickDownAction(int actionSequence) {
        return !throwActions.Contains(actionSequence) && throwActions[throwActions.Count - 1] < actionSequence;
    }

    List<int> releaseActions = new List<int>(){0};
    public void ButtonClickUp(bool aiControl = false) {
        if(!CanInput() && !aiControl) return;
        foreach(RopeAbility ability in RopePlayerAbilities) {
            ability.UpButtonMouseUp();
        }
    }

    public void RemoteButtonClickUp(int actionSequence) {
        releaseActions.Add(actionSequence);
        ButtonClickUp();
    }
    public bool CheckForButtonClickUpAction(int actionSequence) {
        return !releaseActions.Contains(actionSequence) && releaseActions[releaseActions.Count - 1] < actionSequence;
    }

    List<int> jumpActions = new List<int>() {0};
    /// <summary>
    /// A frozen racer ignores jump presses, but rope presses still reach the abilities.
    /// </summary>
    public void JumpButtonClick(bool aiControl = false) {
        if(!CanInput() && !aiControl) return;

        if (!_isFreezed) {
            foreach (RopeAbility ability in RopePlayerAbilities) {
                ability.JumpButtonClick();
            }
        }
    }

    public void RemoteJumpButton(int actionSequence) {
        jumpActions.Add(actionSequence);
        JumpButtonClick();
    }
    public bool CheckForJumpButtonAction(int actionSequence) {
        return !jumpActions.Contains(actionSequence) && jumpActions[jumpActions.Count - 1] < actionSequence;
    }


    /// <summary>
    /// A powerup is used only while the swing ability is not locking input. The local call passes
    /// powerup ID 0, and the server's own ID comes back later through CreateRemotePlayerPowerup.
    /// </summary>
    public void PowerupButtonClicked(bool aiControl = false) {
        if(!CanInput() && !aiControl) return;
        if (!IsReachedEndPoint && FunRaceGameController.Instance.FunRaceGameState == GameState.InGame) {
            if (HasPowerup() && !swingAbility.lockPlayerInputs) {
                BasePowerupManager.Instance.UsePowerUp(currentPowerUp, playerID, 0);
            }
        }
    }

    public void CreateRemotePlayerPowerup(PowerUpType type, int playerID, int powerupID, int actionSequence) {
        createSequence.Add(actionSequence);
        BasePowerupManager.Instance.UsePowerUp(type, playerID, powerupID);
    }

    public bool CheckAvailabilityCreatePowerup(int sequenceNo) {
        return !createSequence.Contains(sequenceNo);
    }

    public bool CheckAvailabilityHitPowerup(int sequenceNo) {
        return !hitSequence.Contains(sequenceNo);
    }
    /// <summary>
    /// Mine hits are shifted by 1000 so they share hitSequence with the other hit types without
    /// clashing. A mine hit 5 and a missile hit 5 are stored as 1005 and 5. The check is run again
    /// after the shift because ParseServerMessage checked the unshifted number.
    /// </summary>
    public override void OnRemoteHit(PowerUpType type, int powerupID, int powerupUserID, int actionSequence) {
        if(type == PowerUpType.RopeMine) {
            actionSequence += 1000;
        }
        if (!CheckAvailabilityHitPowerup(actionSequence)) return;
        hitSequence.Add(actionSequence);
        switch (type) {
            case PowerUpType.RopeFreeze:
                ApplyPowerUpUsage(PowerUpType.RopeFreeze, null);
                GameFlowInfo.Instance.SetNewItemWithTwo(powerupUserID, playerID, PowerUpType.RopeFreeze);
                break;
            case PowerUpType.RopeMine:
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.death, null));
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.explosion, null));
                // The mine may already have been removed from the scene, so it is deactivated only
                // if the ID is still in the dictionary.
                if(BasePowerupManager.Instance.PowerupItemsOnSceneDictionary.ContainsKey(powerupID))
                    BasePowerupManager.Instance.PowerupItemsOnSceneDictionary[powerupID].Deactivate();
                GameFlowInfo.Instance.SetNewItemWithTwo(powerupUserID, playerID, PowerUpType.RopeMine);
                break;
            case PowerUpType.RopeIncreaseSize:
                ApplyPowerUpUsage(PowerUpType.RopeIncreaseSize, null);
                GameFlowInfo.Instance.SetNewItemWithTwo(powerupUserID, playerID, PowerUpType.RopeIncreaseSize);
                break;
            case PowerUpType.RopePropeller:
                ApplyPowerUpUsage(PowerUpType.RopePropeller, null);
                GameFlowInfo.Instance.SetNewItemWithTwo(powerupUserID, playerID, PowerUpType.RopePropeller);
                break;
            case PowerUpType.RopeFog:
                GameFlowInfo.Instance.SetNewItemWithTwo(powerupUserID, playerID, PowerUpType.RopeFog);
                break;
            case PowerUpType.RopeMissile:
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.death, null));
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.explosion, null));
                GameFlowInfo.Instance.SetNewItemWithTwo(powerupUserID, playerID, PowerUpType.RopeMissile);
                break;
            default:
                break;
        }
    }

    public float GetMaxSpeedOnAir() {
        if (isAIPlayer) {
            return _maxSpeedOnAir * ai.GetSlowDownWeight() * _increaseSizeCofactor;
        }
        else {
            return _maxSpeedOnAir * _increaseSizeCofactor;
        }
    }

    public void SetMaxSpeedOnAir(float speed) {
        _maxSpeedOnAir = speed;
    }

    /// <summary>
    /// The rope is cut before the abilities are stopped, so no ability stays attached while
    /// stopped.
    /// </summary>
    public override void StopPlayerAbilities(float stopTime) {
        swingAbility.CutTheRope();
        foreach (RopeAbility ability in RopePlayerAbilities) {
            ability.Stop(stopTime);
        }
    }

    void ChangeCharacterColor(Color color) {
        AnimController.ChangeSkinColor(color);
        RulerManager.Instance.ChangeCharacterColor(playerID, color);
    }

    /// <summary>
    /// The ray reaches colliderHeight + 0.2, but a hit counts only within half the height plus 0.8.
    /// With height 2 the ray is 2.2 long and hits up to 1.8 count. With height 1 the ray length of
    /// 1.2 is the tighter limit. A successful check notifies every ability each time, not only on
    /// landing.
    /// </summary>
    public bool NewGroundCheck() {
        RaycastHit2D hit = Physics2D.Raycast(this.transform.position, Vector2.down, colliderHeight + 0.2f, lm);
        if (hit.collider != null) {
            if (hit.point.y < this.transform.position.y && hit.distance <= (colliderHeight / 2) + 0.8f) {
                SetOnGround();
                return true;
            }
        }
        SetOnGround(false);
        return false;
    }

    /// <summary>
    /// The ray starts one full collider height below the center. A miss returns 100, the ray
    /// length, so 100 means no ground within range.
    /// </summary>
    public float GetDistanceFromGround() {
        RaycastHit2D hit = Physics2D.Raycast(this.transform.position - new Vector3(0, colliderHeight), Vector2.down, 100, lm);
        if (hit.collider != null) {
            return hit.distance;
        }
        return 100;
    }

    /// <summary>
    /// The height is halved and then both sides are scaled. With width 1, height 2 and scale 1.5
    /// the size is (1.5, 1.5). When the racer is resized, the vertical offset becomes that new
    /// height; otherwise it is the zero small offset.
    /// </summary>
    public override void DecreaseColliderSize(float scaleFactor) {
        _collider.size = new Vector2(colliderWidth, (colliderHeight / 2)) * scaleFactor;
        if (IsSizeChanged) {
            _collider.offset = new Vector2(_collider.offset.x, _collider.size.y);
        }
        else {
            _collider.offset = new Vector2(_collider.offset.x, smallOffsetY * scaleFactor);
        }
    }

    /// <summary>
    /// Restores the full size saved in ObjectStart, scaled; width 1, height 2 and scale 1.5 give
    /// (1.5, 3).
    /// </summary>
    public override void SetDefaultColliderSize(float scaleFactor) {
        _collider.size = new Vector2(colliderWidth, colliderHeight) * scaleFactor;
        if (IsSizeChanged) {
            _collider.offset = new Vector2(_collider.offset.x, 0);
        }
        else {
            _collider.offset = new Vector2(_collider.offset.x, defaultOffsetY * scaleFactor);
        }
    }

    /// <summary>
    /// The overload without a flag is called from NewGroundCheck. It marks the racer as grounded
    /// and also tells each ability.
    /// </summary>
    void SetOnGround() {
        SetOnGround(true);

        foreach (RopeAbility ability in RopePlayerAbilities) {
            ability.OnGround();
        }
    }
    /// <summary>
    /// Physics is turned off so the racer stays on its podium spot. The racer is raised by its
    /// collider height to stand on the platform, and only places 1 to 3 stay visible. The last
    /// place gets the fail animation, so in a three-racer race third place loses rather than idles.
    /// </summary>
    public override void OnPodium(Places place) {
        SetRank(finishPlace);
        ObjectRigidbody.simulated = false;
        if(place.position == 1) {
            AnimController.ChangeAnimationState(SpineAnimationTypes.win);
        } else if(place.position == FunRaceGameController.Instance.players.Count) {
            AnimController.ChangeAnimationState(SpineAnimationTypes.fail);
        } else {
            AnimController.ChangeAnimationState(SpineAnimationTypes.idle);
        }
        objectTransform.position = FunRaceGameController.Instance.LevelBuilder.GetPlayerPlatformPosition(place.position);
        objectTransform.position += new Vector3(0, colliderHeight);
        SetFinishText();
        if(place.position > 3 || place.position < 1) {
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// The send counters start at 1 so the first packet passes the receiver's greater-than-0 check.
    /// Only the low byte is sent, so 256 goes out as 0.
    /// </summary>
    int throwSequence = 1;
    int releaseSequence = 1;
    int jumpSequence = 1;
    /// <summary>
    /// The packet is 19 bytes: type, sequence and player ID, then position x, position y, velocity
    /// x and velocity y as 4-byte floats at offsets 3, 7, 11 and 15. The floats use the machine's
    /// byte order from BitConverter. The same bytes go over both UDP and TCP.
    /// </summary>
    public void SendThrowMessage() {
        if (CanSendDataToServer()) {
            byte[] data = new byte[19];

            data[0] = (byte)GameClientMessageType.ControlButton3Down;
            data[1] = (byte)throwSequence++;
            data[2] = (byte)playerID;

            byte[] posXBytes = BitConverter.GetBytes(objectTransform.position.x);
            byte[] posYBytes = BitConverter.GetBytes(objectTransform.position.y);
            byte[] veloXBytes = BitConverter.GetBytes(ObjectRigidbody.velocity.x);
            byte[] veloYBytes = BitConverter.GetBytes(ObjectRigidbody.velocity.y);

            for (int i = 0; i < 4; i++) {
                data[i + 3] = posXBytes[i];
            }
            for (int i = 0; i < 4; i++) {
                data[i + 7] = posYBytes[i];
            }
            for (int i = 0; i < 4; i++) {
                data[i + 11] = veloXBytes[i];
            }
            for (int i = 0; i < 4; i++) {
                data[i + 15] = veloYBytes[i];
            }
            SocketUDP.Instance.SendByte(InGameActionNumber, data);
            SocketTCP.Instance.SendByte(InGameActionNumber, data);
        }
    }

    /// <summary>
    /// Same 19-byte layout and double send as the throw packet, with its own type byte and its own
    /// sequence counter.
    /// </summary>
    public void SendReleaseMessage() {
        if (CanSendDataToServer()) {
            byte[] data = new byte[19];

            data[0] = 0x02;
            data[1] = (byte)releaseSequence++;
            data[2] = (byte)playerID;

            byte[] posXBytes = BitConverter.GetBytes(objectTransform.position.x);
            byte[] posYBytes = BitConverter.GetBytes(objectTransform.position.y);
            byte[] veloXBytes = BitConverter.GetBytes(ObjectRigidbody.velocity.x);
            byte[] veloYBytes = BitConverter.GetBytes(ObjectRigidbody.velocity.y);

            for (int i = 0; i < 4; i++) {
                data[i + 3] = posXBytes[i];
            }
            for (int i = 0; i < 4; i++) {
                data[i + 7] = posYBytes[i];
            }
            for (int i = 0; i < 4; i++) {
                data[i + 11] = veloXBytes[i];
            }
            for (int i = 0; i < 4; i++) {
                data[i + 15] = veloYBytes[i];
            }
            SocketUDP.Instance.SendByte(InGameActionNumber, data);
            SocketTCP.Instance.SendByte(InGameActionNumber, data);
        }
    }

    /// <summary>
    /// Same layout as the throw packet, counting jumps separately so each action type is checked
    /// against its own list.
    /// </summary>
    public void SendJumpMessage() {
        if (CanSendDataToServer()) {
            byte[] data = new byte[19];

            data[0] = 0x08;
            data[1] = (byte)jumpSequence++;
            data[2] = (byte)playerID;

            byte[] posXBytes = BitConverter.GetBytes(objectTransform.position.x);
            byte[] posYBytes = BitConverter.GetBytes(objectTransform.position.y);
            byte[] veloXBytes = BitConverter.GetBytes(ObjectRigidbody.velocity.x);
            byte[] veloYBytes = BitConverter.GetBytes(ObjectRigidbody.velocity.y);

            for (int i = 0; i < 4; i++) {
                data[i + 3] = posXBytes[i];
            }
            for (int i = 0; i < 4; i++) {
                data[i + 7] = posYBytes[i];
            }
            for (int i = 0; i < 4; i++) {
                data[i + 11] = veloXBytes[i];
            }
            for (int i = 0; i < 4; i++) {
                data[i + 15] = veloYBytes[i];
            }
            SocketUDP.Instance.SendByte(InGameActionNumber, data);
            SocketTCP.Instance.SendByte(InGameActionNumber, data);
        }
    }
    /// <summary>
    /// A powerup type byte at offset 3 moves the four floats to offsets 4, 8, 12 and 16, for 20
    /// bytes in all.
    /// </summary>
    public override void SendPowerupUse(PowerUpType type, int powerupID) {
        if (CanSendDataToServer()) {
            byte[] data = new byte[20];

            data[0] = (byte)GameClientMessageType.ControlButton1Down;
            data[1] = (byte)powerupUseActionNo++;
            data[2] = (byte)playerID;
            data[3] = (byte)type;

            byte[] posXBytes = BitConverter.GetBytes(objectTransform.position.x);
            byte[] posYBytes = BitConverter.GetBytes(objectTransform.position.y);
            byte[] veloXBytes = BitConverter.GetBytes(ObjectRigidbody.velocity.x);
            byte[] veloYBytes = BitConverter.GetBytes(ObjectRigidbody.velocity.y);

            for (int i = 0; i < 4; i++) {
                data[i + 4] = posXBytes[i];
            }
            for (int i = 0; i < 4; i++) {
                data[i + 8] = posYBytes[i];
            }
            for (int i = 0; i < 4; i++) {
                data[i + 12] = veloXBytes[i];
            }
            for (int i = 0; i < 4; i++) {
                data[i + 16] = veloYBytes[i];
            }
            SocketUDP.Instance.SendByte(InGameActionNumber, data);
            SocketTCP.Instance.SendByte(InGameActionNumber, data);
        }
    }

    int powerupHitActionNo = 1;
    /// <summary>
    /// The type is at offset 3 and the owner ID at 4, so the floats start at 5 and the packet is 21
    /// bytes.
    /// </summary>
    public override void SendHitMessage(PowerUpType type, int id, int powerupID) {
        if (CanSendDataToServer()) {
            byte[] data = new byte[21];

            data[0] = (byte)GameClientMessageType.HitPowerUp;
            data[1] = (byte)powerupHitActionNo++;
            data[2] = (byte)playerID;
            data[3] = (byte)type;
            data[4] = (byte)id;

            byte[] posXBytes = BitConverter.GetBytes(objectTransform.position.x);
            byte[] posYBytes = BitConverter.GetBytes(objectTransform.position.y);
            byte[] veloXBytes = BitConverter.GetBytes(ObjectRigidbody.velocity.x);
            byte[] veloYBytes = BitConverter.GetBytes(ObjectRigidbody.velocity.y);

            for (int i = 0; i < 4; i++) {
                data[i + 5] = posXBytes[i];
            }
            for (int i = 0; i < 4; i++) {
                data[i + 9] = posYBytes[i];
            }
            for (int i = 0; i < 4; i++) {
                data[i + 13] = veloXBytes[i];
            }
            for (int i = 0; i < 4; i++) {
                data[i + 17] = veloYBytes[i];
            }
            SocketUDP.Instance.SendByte(InGameActionNumber, data);
            SocketTCP.Instance.SendByte(InGameActionNumber, data);
        }
    }

    public void SendPowerupBoxTake(int powerupboxID) {
    }

    /// <summary>
    /// The position packet has no type or sequence byte: player ID, then the four floats at offsets
    /// 1, 5, 9 and 13, 17 bytes, sent only over UDP.
    /// </summary>
    void SendPositionInfo() {
        if (CanSendDataToServer()) {
            byte[] data = new byte[17];

            data[0] = (byte)playerID;

            byte[] posXBytes = BitConverter.GetBytes(objectTransform.position.x);
            byte[] posYBytes = BitConverter.GetBytes(objectTransform.position.y);
            byte[] veloXBytes = BitConverter.GetBytes(ObjectRigidbody.velocity.x);
            byte[] veloYBytes = BitConverter.GetBytes(ObjectRigidbody.velocity.y);

            for (int i = 0; i < 4; i++) {
                data[i + 1] = posXBytes[i];
            }
            for (int i = 0; i < 4; i++) {
                data[i + 5] = posYBytes[i];
            }
            for (int i = 0; i < 4; i++) {
                data[i + 9] = veloXBytes[i];
            }
            for (int i = 0; i < 4; i++) {
                data[i + 13] = veloYBytes[i];
            }
            SocketUDP.Instance.SendByte(5001, data);
        }
    }

    void OnTriggerEnter2D(Collider2D collider) {
        if (collider.CompareTag("Accelerator")) {
            OnEnterAccelerator();

            visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.ghostEffect, new object[] { true, 1.0f }));
            AudioController.Instance.PlaySound(SoundTypes.speeder, objectTransform.position);
        }
        else if (collider.CompareTag("Paddle")) {
            OnEnterPaddle();
            collider.GetComponent<Paddle>().TriggerJumpAnimation();
        }
        else if (collider.CompareTag("PowerUp")) {
            if(SocketTCP.Instance.IsBotGame()) {
                if (controlling) {
                    collider.gameObject.GetComponent<PowerupBox>().PlayCollectedAnimation();
                    collider.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                    SetNewRandomPowerUp(false);
                    PowerupUIController.Instance.SetPowerupFilled();
                    int powerupboxID = collider.gameObject.GetComponent<PowerupBox>().PowerupBoxID;
                    SendPowerupBoxTake(powerupboxID);
                    PowerUpBoxManager.Instance.SetPowerupBoxCollected(powerupboxID);
                }
                else if (isAIPlayer) {
                    collider.gameObject.GetComponent<PowerupBox>().PlayCollectedAnimation();
                    collider.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                    SetNewRandomPowerUp(false);
                    AudioController.Instance.PlaySound(SoundTypes.powerUpCollect, objectTransform.position);
                    int powerupboxID = collider.gameObject.GetComponent<PowerupBox>().PowerupBoxID;
                    PowerUpBoxManager.Instance.SetPowerupBoxCollected(powerupboxID);
                }

            }
        }
        else if (collider.CompareTag("Mine")) {
            // Your own mines and protected racers are skipped. The hit is sent with the mine
            // owner's ID, and the visuals play at once instead of waiting for the server.
            if(SocketTCP.Instance.IsBotGame() && CanControlOrAI()) {
                if (collider.GetComponent<PowerUpItem>().OwnerID != playerID && !IsProtected && !GetHasRebornProtection()) {
                    BasePowerupManager.Instance.DeactivatePowerUpObject(PowerUpType.RopeMine, collider.gameObject);
                    visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.death, null));
                    visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.explosion, null));
                    SendHitMessage(PowerUpType.RopeMine, collider.GetComponent<RopePowerUpItem>().OwnerID, collider.GetComponent<RopePowerUpItem>().PowerupID);
                    GameFlowInfo.Instance.SetNewItemWithTwo(collider.GetComponent<RopePowerUpItem>().OwnerID, playerID, PowerUpType.RopeMine);

                }
            }
        }
        else if (collider.CompareTag("Edge")) {
            ApplyKickBackForce(ObjectRigidbody.velocity);
        }
        else if (collider.CompareTag("Missile")) {
            PowerUpItem missile = collider.GetComponent<PowerUpItem>();
            // A missile counts only for the racer it targets, so it passes through other racers.
            if (CanControlOrAI() && IsHittable(missile.OwnerID) && missile.GetTargetId() == playerID) {
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.death, null));
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.explosion, null));
                SendHitMessage(PowerUpType.RopeMissile, collider.GetComponent<PowerUpItem>().OwnerID, collider.GetComponent<PowerUpItem>().PowerupID);
                GameFlowInfo.Instance.SetNewItemWithTwo(collider.GetComponent<PowerUpItem>().OwnerID, playerID, PowerUpType.RopeMissile);

            }
        }
    }

    /// <summary>
    /// The horizontal velocity is cleared before the push, so the kick-back replaces the forward
    /// motion instead of adding to it. A crash at (6, 8) has direction (0.6, 0.8), which is
    /// reflected to (-0.6, 0.8) and scaled by a force of 100 to give (-60, 80).
    /// </summary>
    void ApplyKickBackForce(Vector2 playerCrashVelocity) {
        float force = CalculateForce(playerCrashVelocity);
        Vector3 direction = playerCrashVelocity.normalized;
        Vector3 reflectDir = new Vector3(-direction.x, direction.y, 0);

        ObjectRigidbody.velocity = new Vector2(0f, ObjectRigidbody.velocity.y);
        ObjectRigidbody.AddForce(reflectDir * force);
    }

    /// <summary>
    /// No force is applied when the horizontal speed is below 0.5, including motion to the left.
    /// Otherwise the force is the speed magnitude: under 12 it is multiplied by 10, from 12 up to
    /// 20 by 7, and at 20 or more it is left as is. So (6, 8) gives 100, (12, 9) gives 105 and (20,
    /// 15) gives 25.
    /// </summary>
    float CalculateForce(Vector2 velocity) {
        float force = 0;
        if (velocity.x < 0.5f) {
            force = 0;
        }
        else {
            float x = velocity.x;
            float y = velocity.y;
            force = Mathf.Sqrt(x * x + y * y);

            if (force < 12f) {
                force *= 10f;
            }
            else if (force >= 12 && force < 20) {
                force *= 7f;
            }
        }

        return force;
    }

    /// <summary>
    /// Enter gives the first push along with the effects, and Stay keeps pushing on every physics
    /// step while the racer is inside the accelerator.
    /// </summary>
    void OnTriggerStay2D(Collider2D collision) {
        if (collision.CompareTag("Accelerator")) {
            OnEnterAccelerator();
        }
    }

    void OnEnterAccelerator() {
        // The push stops once horizontal speed reaches 15, which caps what an accelerator can add.
        if (ObjectRigidbody.velocity.x < 15) {
            ObjectRigidbody.AddForce(new Vector2(50, 0));
        }
    }

    void OnEnterPaddle() {
        visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.ghostEffect, new object[] { true, 1.0f }));
    }

    public void AddEffectedPowerUp(PowerUp powerUp) {
        _effectedPowerUps.Add(powerUp);
    }

    public void RemoveEffectedPowerUp(PowerUp powerUp) {
        if (_effectedPowerUps.Contains(powerUp)) {
            _effectedPowerUps.Remove(powerUp);
        }
    }

    public void SetThrowingPositionLimits(Vector3 start,Vector3 end) {
        _ropeThrowingLimits = new Vector3[2];
        _ropeThrowingLimits[0] = start;
        _ropeThrowingLimits[1] = end;
    }

    public bool CanThrowRope(Vector3 ropeSendFuturePosition) {
        return false;
    }

    /// <summary>
    /// Checks each rope segment between consecutive anchors, then the last anchor to the racer. No
    /// anchors returns false, and one anchor tests only the segment to the racer.
    /// </summary>
    public bool CheckLineMineCollision(Vector2 pos, float radius) {
        for(int i = 1; i < swingAbility._currentAnchorTransforms.Count; i++) {
            if(MathUtil.IsCollidedLineAndCircle(swingAbility._currentAnchorTransforms[i].position, swingAbility._currentAnchorTransforms[i - 1].position, pos, radius)) {
                return true;
            }
        }
        if(swingAbility._currentAnchorTransforms.Count > 0 && MathUtil.IsCollidedLineAndCircle((Vector2)objectTransform.position, swingAbility._currentAnchorTransforms[swingAbility._currentAnchorTransforms.Count - 1].position, pos, radius)) {
            return true;
        }
        return false;
    }

    void OnCollisionExit2D(Collision2D col) {
        if (col.gameObject.CompareTag("Ground")) {
            RaycastHit2D hit = Physics2D.Raycast(this.transform.position, Vector2.down, colliderHeight, lm);
            // Dust is sent only when no ground is within one collider height below, or when the
            // ground is more than half the height plus 0.05 below, so the racer has really left
            // it.
            if(hit.collider == null || ((hit.collider != null) && objectTransform.position.y - hit.point.y > colliderHeight / 2 + 0.05f))
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.dust, null));
        }
    }

    void OnCollisionEnter2D(Collision2D col) {
        if (col.gameObject.CompareTag("Ground")) {
            // Only the local player's hard landings shake the camera. Landings of other racers,
            // and soft ones, show dust.
            if (col.relativeVelocity.y > 12 && controlling) {
                CameraMovementManager.instance.Shake(col.relativeVelocity.y);
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.fallEffect));
            }
            else
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.dust, null));
        }
    }

    public void SetCharacterType(ECharacterType type) {
        _characterType = type;
    }

    public ECharacterType GetCharacterType() {
        return _characterType;
    }

    public void SetBonusJump(float bonusJump) {
        _bonusJump = bonusJump;
    }

    public float GetBonusJump() {
        return _bonusJump;
    }

    public void SetBonusSwing(float bonusSwing) {
        _bonusSwing = bonusSwing;
    }

    public float GetBonusSwing() {
        return _bonusSwing;
    }

    /// <summary>
    /// The bonus is added each time the value is read, so SetJumpForce changes only the base: a
    /// base of 200 and a bonus of 25 give 225.
    /// </summary>
    public float GetJumpForce() {
        return (_jumpForce + GetBonusJump());
    }
    public void SetJumpForce(float jumpForce) {
        _jumpForce = jumpForce;
    }
    public float GetRopeForce() {
        return (_ropeForce + GetBonusSwing());
    }
    public void SetRopeForce(float ropeForce) {
        _ropeForce = ropeForce;
    }

    /// <summary>
    /// Used when a human player is replaced by a bot. It builds the AI from the current botLevel.
    /// </summary>
    public override void TurnToBot() {
        ai = new RopeAI(this);
        ai.ChangeAILevel(botLevel);
        isAIPlayer = true;
    }
    /// <summary>
    /// The three button lists are seeded with 0 again because their checks read the last entry and
    /// would throw on an empty list. The powerup lists are tested only with Contains and stay
    /// empty.
    /// </summary>
    public override void DeleteAllActionSequenceNo() {
        jumpActions.Clear();
        throwActions.Clear();
        releaseActions.Clear();
        createSequence.Clear();
        hitSequence.Clear();

        jumpActions.Add(0);
        throwActions.Add(0);
        releaseActions.Add(0);
    }
    public override object GetCollider2D() {
        return _collider;
    }

    public void SetRopeStrechingForce(float strechingForce) {
        _ropeStrechingForce = strechingForce;
    }

    public float GetRopeSctrechingForce() {
        return _ropeStrechingForce;
    }

    public override AIBase GetControllerAI() {
        return ai;
    }

    /// <summary>
    /// Needs ai to exist, so it applies only to racers created as bots or turned into one by
    /// TurnToBot.
    /// </summary>
    public override void SetAIAbilities(int level) {
        ai.ChangeAILevel(level);
        ai.SetControlledPlayer();
    }

    public void SetIncreaseSizeCofactor(float cofactor) {
        _increaseSizeCofactor = cofactor;
    }
}
