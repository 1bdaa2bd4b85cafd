/*
 * Runs one racer's two-wheeled vehicle in a networked race. Init reads the lobby entry to set
 * identity and skin, and decides whether the car is driven locally, by AI or by the server.
 * ObjectStart then builds the wheel list, one suspension hub per wheel, the abilities and the
 * optional AI. Local touches and AI calls go through the rotate and powerup methods, which queue
 * throttled server events and forward each press to every VehicleAbility. For other cars,
 * ParseServerMessage drops repeated or stale action sequence numbers and stores the newest state,
 * which ObjectFixedUpdate copies onto the body, wheels and hubs. Trigger contacts apply forces or
 * hits, and FinishGame stops the car over several frames.
 */
using FunRaceCommons;
using FunRaceCommons.Results;
using LinearAlgebraHelper;
using ObbetecProject;
using ObbetecProject.Results;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VehiclePlayer : BasePlayer
{

    /// <summary>
    /// Assigned in ObjectStart from the Rigidbody2D of _hubs[0] and _hubs[1], which AddHubs creates
    /// for the front and rear wheel in that order.
    /// </summary>
    public Rigidbody2D rigid0;
    public Rigidbody2D rigid1;

    byte controlSequence = 0;
    private VehicleServerComponent serverComponent;

    public List<Sprite> carSprites;
    public VehicleSpineAnimController animController;
    /// <summary>
    /// Seconds the ghost effect has been shown. ObjectUpdate accumulates it and resets it to 0 once
    /// it passes ghostAnimationPlayTimeLimit.
    /// </summary>
    private float ghostAnimationPlayTime = 0;
    [Header("Ghost Sprite")]
    public GhostSprites GhostSpriteController;
    private float ghostAnimationPlayTimeLimit = 1f;

    private int powerupHitActionNo = 1;


    [SerializeField]
    private float _engineTorque = 0;
    /// <summary>
    /// Copy of EngineTorque that ObjectAwake takes right after setting the torque to 135.
    /// </summary>
    public float _engineTorqueTemp = 0;

    [SerializeField]
    private float _rotateCarTorque = 0;
    private float _suspension = 0;

    [SerializeField]
    private float _maxWheelAngularVelocity = 0;

    [Space]
    [Header("Wheels")]
    public Wheel FrontWheelData;
    public Wheel RearWheelData;

    [Space(5)]
    [Header("Player Engine AudioSource")]
    public AudioSource EngineAudioSource;

    [System.NonSerialized]
    public List<Wheel> _wheels;
    public Rigidbody2D frontWheelRigidbody;
    public Rigidbody2D rearWheelRigidbody;
    public Transform Body;
    /// <summary>
    /// Null until ObjectStart creates it. Anything that touches the Suspension setter before then
    /// hits a null list.
    /// </summary>
    private List<Hub> _hubs;
    private bool _isCollideWithMissile;

    [Space]
    [Header("Abilities")]
    public List<VehicleAbility> VehiclePlayerAbilities;

    [SerializeField]
    private List<PowerUpType> _specialPowerUpList;
    [SerializeField]
    private List<PowerUp> _effectedPowerUps;

    private bool _isEffectedByANegativePower;

    private int controlButtonSequence;

    /// <summary>
    /// EXTRA_INFO carries the pressed ButtonType. Control2 maps to rotate left, Control3 to rotate
    /// right and Control1 to the powerup. EventManager is notified before the action runs, and any
    /// other button is ignored.
    /// </summary>
    public override void OnTouchDown(ObbetecTouchEvent touchEvent)
    {
        FunRaceCommons.ButtonCommons.ButtonType button = (FunRaceCommons.ButtonCommons.ButtonType)touchEvent.EXTRA_INFO;
        if (button == FunRaceCommons.ButtonCommons.ButtonType.Control2Button)
        {
            EventManager.Instance.MoveInputReceived();
            RotateLeftButtonDown();
        }
        else if (button == FunRaceCommons.ButtonCommons.ButtonType.Control3Button)
        {
            EventManager.Instance.MoveInputReceived();
            RotateRightButtonDown();
        }
        else if (button == FunRaceCommons.ButtonCommons.ButtonType.Control1Button)
        {
            EventManager.Instance.SpecialInputReceived();
            PowerupButtonClicked();
        }
    }

    /// <summary>
    /// Only the two rotation buttons have a release action; the powerup button acts on press alone.
    /// </summary>
    public override void OnTouchUp(ObbetecTouchEvent touchEvent)
    {
        FunRaceCommons.ButtonCommons.ButtonType button = (FunRaceCommons.ButtonCommons.ButtonType)touchEvent.EXTRA_INFO;
        if (button == FunRaceCommons.ButtonCommons.ButtonType.Control2Button)
        {
            RotateLeftButtonUp();
        }
        else if (button == FunRaceCommons.ButtonCommons.ButtonType.Control3Button)
        {
            RotateRightButtonUp();
        }

    }

    /// <summary>
    /// Returns the BasePlayer on the first child transform. Unity's GetComponent yields null if
    /// that child has none.
    /// </summary>
    public override BasePlayer GetBase() { return transform.GetChild(0).GetComponent<BasePlayer>(); }

    /// <summary>
    /// ai exists only for AI players, created in ObjectStart or TurnToBot, so a human car skips the
    /// call.
    /// </summary>
    void OnDestroy()
    {
        if (isAIPlayer && ai != null)
        {
            ai.OnDestroy();
        }
    }

    void Awake()
    {
        // Cached here because Init, which runs later, uses animController for ChangeSkin and
        // SetSpritesOrder.
        animController = GetComponentInChildren<VehicleSpineAnimController>();
    }

    private void ResetTeleportEffect()
    {
    }

    public override void SetIsGhostEffectActive(bool val)
    {
        base.SetIsGhostEffectActive(val);

        // The ghost controller may be unassigned, so the visual part is skipped while the base
        // flag is still set.
        if (GhostSpriteController != null)
            GhostSpriteController.ChangeVisibilityGhosts(val);
    }

    /// <summary>
    /// Get masko skin name
    /// </summary>
    /// <param name="id">Skin ID</param>
    /// <returns></returns>
    private string GetSkinName(int id)
    {
        // Ids 0, 1 and 2 each have their own name. Every other id, including negative ones, falls
        // to the default name. Init stores the result in playerRulerImageName.
        switch (id)
        {
            case 0:
                return "WoodenMask";
            case 1:
                return "DieselPunkMask";
            case 2:
                return "CannibalMask";
            default:
                return "BullMask";
        }
    }

    /// <summary>
    /// Vehicle'in sprite'lari icin order layer'i duzenler
    /// </summary>
    /// <param name="order"></param>
    public void SetSpritesOrder(int order)
    {
        // The body draws one step below the value, and the wheels and Spine mesh draw at it, so
        // wheels and skin cover the body. For example, 20 gives the body 19 and the rest 20. Each
        // of these objects must carry its renderer, otherwise GetComponent returns null and the
        // assignment throws.
        GetComponent<SpriteRenderer>().sortingOrder = order - 1;
        rearWheelRigidbody.gameObject.GetComponent<SpriteRenderer>().sortingOrder = order;
        frontWheelRigidbody.gameObject.GetComponent<SpriteRenderer>().sortingOrder = order;
        GetComponentInChildren<Spine.Unity.SkeletonAnimation>().gameObject.GetComponent<MeshRenderer>().sortingOrder = order;
        animController.SetOrder(order);
    }


    /// <summary>
    /// Plain accessor around _engineTorque, which ObjectAwake sets to 135. RotateCarTorque below
    /// works the same way, with a default of 160.
    /// </summary>
    public float EngineTorque
    {
        get
        {
            return _engineTorque;
        }

        set
        {
            _engineTorque = value;
        }
    }

    public float RotateCarTorque
    {
        get
        {
            return _rotateCarTorque;
        }

        set
        {
            _rotateCarTorque = value;
        }
    }

    /// <summary>
    /// Unlike the plain properties, the setter also pushes a symmetric slider limit to every hub.
    /// It must only be used after ObjectStart has created _hubs.
    /// </summary>
    public float Suspension
    {
        get
        {
            return _suspension;
        }

        set
        {
            _suspension = value;
            UpdateSuspension(value);
        }
    }

    public float MaxWheelAngularVelocity
    {
        get
        {
            // The AI's slowdown weight scales the value on each read while the stored value stays
            // the same. For example, a stored 2200 with a weight of 0.5 reads as 1100. An AI car
            // therefore needs ai to exist before this getter is read.
            if (isAIPlayer)
            {
                return _maxWheelAngularVelocity * ai.GetSlowDownWeight();
            }
            return _maxWheelAngularVelocity;
        }

        set
        {
            _maxWheelAngularVelocity = value;
        }
    }

    /// <summary>
    /// Requires _wheels to be filled and both Wheel objects to have run Init. It creates two hubs
    /// that tie Body to the front and rear wheel rigidbodies.
    /// </summary>
    void SetupVehicleSuspension()
    {
        List<Rigidbody2D> wheels = new List<Rigidbody2D>();
        wheels.Add(_wheels[0].GetRigidbody2D());
        wheels.Add(_wheels[1].GetRigidbody2D());
        AddHubs(wheels, Body);
    }

    void AddHubs(List<Rigidbody2D> wheels, Transform body)
    {
        // One new hub per wheel, appended in wheel order, so _hubs[i] belongs to _wheels[i].
        foreach (Rigidbody2D wheel in wheels)
        {
            Hub newhub = GenerateHub();
            newhub.SetupHub(body, wheel);
            _hubs.Add(newhub);
        }
    }

    Hub GenerateHub()
    {
        // Creates a fresh scene object named "Hub" and runs Init before the caller calls SetupHub
        // on it.
        Hub newhub = new GameObject("Hub").AddComponent<Hub>();
        newhub.Init();
        return newhub;
    }

    void UpdateSuspension(float val)
    {
        // Each hub gets its own limit struct spanning from -val to +val. The 0.005 from
        // ObjectStart gives min -0.005 and max 0.005.
        foreach (Hub hub in _hubs)
        {
            JointTranslationLimits2D limit = new JointTranslationLimits2D();
            limit.max = val;
            limit.min = -val;
            hub.SetSliderJointLimits(limit);
        }
    }

    public bool IsEffectedByANegativePower
    {
        get
        {
            return _isEffectedByANegativePower;
        }

        // The field changes only when the value differs and nothing else happens. OnTriggerEnter2D
        // reads the flag to decide how mines affect this car.
        set
        {
            if (_isEffectedByANegativePower != value)
            {
                _isEffectedByANegativePower = value;
            }
        }
    }




    public override void Init(object[] initializerList)
    {
        // initializerList[0] must be a boxed int lobby index. When the IsEditorMode preference is
        // above 0, lobby slot 2 is used whatever the index is.
        int index = (int)initializerList[0];
        LobbyPlayer player;

        int editorMode = PlayerPrefs.GetInt("IsEditorMode");
        if (editorMode > 0)
            player = Singleton<SocketTCP>.Instance.playersInLobby[2];
        else
            player = Singleton<SocketTCP>.Instance.playersInLobby[index];

        controlling = player.IsMyPlayer();

        playerID = player.GetPlayerID();
        Nickname = player.GetPlayerName();
        userID = player.GetUserID();
        PlayerLevel = (byte)player.GetCharacterLevel();
        // The car sprite is picked by playerID modulo 4, so carSprites needs at least four
        // entries. For example, playerID 6 uses sprite 2.
        GetComponent<SpriteRenderer>().sprite = carSprites[playerID % 4];
        SkinID = player.GetCharacterID();
        animController.ChangeSkin(SkinID, PlayerLevel);
        playerRulerImageName = GetSkinName(SkinID);

        // The arrow object is expected to be the last child of this transform.
        arrow = transform.GetChild(transform.childCount - 1).gameObject;
        colliderWidth = 4.0f;
        colliderHeight = 2.0f;

        if (controlling)
        {
            // Registers the local player's id first. A later remote Init compares bot owners
            // against this id, so the local car's Init must run before its bots'.
            FunRaceGameController.Instance.ControllingPlayerId = playerID;
            CameraMovementManager.instance.SetFollower(GetComponent<Rigidbody2D>());
            NicknameContainer.color = new Color(1, 0.8627451f, 0.41568628f);
            SetSpritesOrder(20);
        }
        else
        {
            // Remote cars are spaced three orders apart. Index 0 gets 2 (body 1), index 1 gets 5
            // (body 4) and index 2 gets 8 (body 7).
            SetSpritesOrder(index * 3 + 2);//drop shadow + 1 + body
            arrow.SetActive(false);
            NicknameContainer.color = Color.white;

           

            // In a bot game every non-local car is AI-driven. In other games only a bot owned by
            // the local player becomes AI here, and its id is stored as ControllingBotId.
            if (Singleton<SocketTCP>.Instance.IsBotGame())
            {
                isAIPlayer = true;
            }

            if (!Singleton<SocketTCP>.Instance.IsBotGame() && player.IsBotPlayer() && player.BotOwnerID() == FunRaceGameController.Instance.ControllingPlayerId)
            {
                FunRaceGameController.Instance.ControllingBotId = player.GetPlayerID();
                isAIPlayer = true;
            }
        }

        // botLevel is read only for AI cars, before ObjectStart passes it to ChangeAILevel.
        if (isAIPlayer)
        {
            botLevel = (byte)player.GetBotLevel();
        }

        // ObjectStart runs last because it depends on isAIPlayer and botLevel, which are decided
        // above.
        ObjectStart();
    }

    public override void UpdatePosAndVelocity(GameServerMessage msg)
    {
        // Hands the state to SetServerMessage, which ignores it for the locally controlled car.
        VehicleGameServerMessage gameServerMessage = msg as VehicleGameServerMessage;
        SetServerMessage(gameServerMessage);
    }

    /// <summary>
    /// Seeded with -1 so CheckForControlButtonAction always has a last element to compare, which
    /// lets sequence 0 pass first.
    /// </summary>
    List<int> controlButtonActions = new List<int>() { -1 };
    int lastSequence = -1;

    public override void ParseServerMessage(GameServerMessage msg)
    {

        VehicleGameServerMessage gameServerMessage = msg as VehicleGameServerMessage;

        // Finish and powerup-box messages are handled and return before the type dispatch below,
        // and None messages are dropped.
        if (gameServerMessage.type == GameServerMessageType.PlayerFinish)
        {
            FinishGame(gameServerMessage.finishTime);
            return;
        }

        else if (gameServerMessage.type == GameServerMessageType.PowerUpToTake)
        {
            PowerUpBoxManager.Instance.SetPowerupBoxCollected(gameServerMessage.powerupBoxID);
            return;
        }


        if (gameServerMessage.type == GameServerMessageType.None)
        {
            return;
        }

        if (gameServerMessage.type == GameServerMessageType.PositionUpdate)
        {
            SetServerMessage(gameServerMessage);
        }
        else if (gameServerMessage.type == GameServerMessageType.ControlButton2Down
            || gameServerMessage.type == GameServerMessageType.ControlButton2Up)
        {
            // Whether the press is down or up comes from buttonDown, not from which of the two
            // message types arrived.
            if (gameServerMessage.buttonDown)
            {
                // A state is stored and replayed only for an unseen sequence higher than the last
                // one. The Remote method then records that sequence so a resend is refused.
                if (CheckForControlButtonAction(gameServerMessage.actionSequenceNo))
                {
                    SetServerMessage(gameServerMessage);
                    RemoteRotateLeftButtonDown(gameServerMessage.actionSequenceNo);
                }
            }
            else
            {
                if (CheckForControlButtonAction(gameServerMessage.actionSequenceNo))
                {
                    SetServerMessage(gameServerMessage);
                    RemoteRotateLeftButtonUp(gameServerMessage.actionSequenceNo);
                }
            }
        }
        else if (gameServerMessage.type == GameServerMessageType.ControlButton3Down
            || gameServerMessage.type == GameServerMessageType.ControlButton3Up)
        {
            if (gameServerMessage.buttonDown)
            {
                if (CheckForControlButtonAction(gameServerMessage.actionSequenceNo))
                {
                    SetServerMessage(gameServerMessage);
                    RemoteRotateRightButtonDown(gameServerMessage.actionSequenceNo);
                }
            }
            else
            {
                if (CheckForControlButtonAction(gameServerMessage.actionSequenceNo))
                {
                    SetServerMessage(gameServerMessage);
                    RemoteRotateRightButtonUp(gameServerMessage.actionSequenceNo);
                }
            }
        }
        else if (gameServerMessage.type == GameServerMessageType.ControlButton1Down)
        {
            // Powerup uses are de-duplicated by createSequence, a list kept apart from the
            // control-button sequences.
            if (CheckAvailabilityCreatePowerup(gameServerMessage.actionSequenceNo))
            {
                SetServerMessage(gameServerMessage);
                CreateRemotePlayerPowerup((PowerUpType)gameServerMessage.powerupType, gameServerMessage.playerID, gameServerMessage.powerupID,
                        gameServerMessage.actionSequenceNo);
            }
        }
        else if (gameServerMessage.type == GameServerMessageType.HitPowerUp)
        {
            // This check uses the raw sequence. OnRemoteHit checks again after its CarMine offset
            // and records that value.
            if (CheckAvailabilityHitPowerup(gameServerMessage.actionSequenceNo))
            {
                SetServerMessage(gameServerMessage);
                OnRemoteHit((PowerUpType)gameServerMessage.powerupType, gameServerMessage.powerupID, gameServerMessage.hitOwner, gameServerMessage.actionSequenceNo);
            }
        }
        else if (gameServerMessage.type == GameServerMessageType.PlayerFinish)
        {
            OnRemoteFinish(gameServerMessage.finishTime);
        }
    }

    /// <summary>
    /// Starting at -10 makes the first press of each button pass the 0.3 s throttle, because
    /// realtimeSinceStartup is never negative.
    /// </summary>
    float buttonTimeForLeftDown = -10;
    float buttonTimeForLeftUp = -10;
    float buttonTimeForRightDown = -10;
    float buttonTimeForRightUp = -10;
    /// <summary>
    /// Both lists only grow until DeleteAllActionSequenceNo clears them.
    /// </summary>
    List<int> createSequence = new List<int>();
    List<int> hitSequence = new List<int>();

    #region Abstracts

    public override void ObjectAwake()
    {
        // Base setup runs first, then the drive defaults are set. The MaxWheelAngularVelocity
        // setter only stores its value, so it does not need ai yet.
        base.ObjectAwake();
        RotateCarTorque = 160;
        EngineTorque = 135;
        MaxWheelAngularVelocity = 2200;
        _engineTorqueTemp = EngineTorque;
    }

    /// <summary>
    /// Also called from Init. The order matters: _hubs must exist before SetupVehicleSuspension,
    /// the wheels need Init before the hubs are built, the Suspension setter needs the hubs, and
    /// rigid0 and rigid1 read the hubs afterwards.
    /// </summary>
    public override void ObjectStart()
    {
        base.ObjectStart();
        SetHasRebornProtection(false);
        _isCollideWithMissile = false;
        _hubs = new List<Hub>();
        GhostSpriteController.Init();
        _wheels = new List<Wheel>();
        _wheels.Add(FrontWheelData);
        _wheels.Add(RearWheelData);
        FrontWheelData.Init(this);
        RearWheelData.Init(this);
        SetupVehicleSuspension();
        // Mass 35 also scales the ramp and accelerator pushes, which multiply their force by this
        // mass.
        ObjectRigidbody.mass = 35;
        Suspension = 0.005f;
        shadow.localScale = new Vector3(2.6f, 1.3f, 1);
        _specialPowerUpList = new List<PowerUpType>();
        _effectedPowerUps = new List<PowerUp>();
        IsEffectedByANegativePower = false;
        InitAbilities();

        rigid0 = _hubs[0].GetComponent<Rigidbody2D>();
        rigid1 = _hubs[1].GetComponent<Rigidbody2D>();
        if (isAIPlayer)
        {
            ai = new VehicleAI(this);
            ai.ChangeAILevel(botLevel);
        }
        serverComponent = new VehicleServerComponent(this);
        serverComponent.LB_Awake();
    }

    public void SetFirstPowerup(int rnd)
    {
        // Offsets the random value by this car's position in the players list and maps it onto
        // four consecutive PowerUpType values, 201 to 204. For example, rnd 3 at index 2 gives (5
        // % 4) + 201 = 202. Because C# % keeps the sign, the sum must not be negative.
        rnd = (rnd + FunRaceGameController.Instance.players.IndexOf(this)) % 4 + 201;
        currentPowerUp = (PowerUpType)rnd;
        PowerupUIController.Instance.SetPowerupSprite(currentPowerUp, isAIPlayer);
    }

    void InitAbilities()
    {
        // Each ability is bound to this car and then started, in list order.
        foreach (var ability in VehiclePlayerAbilities)
        {
            ability.InitAbility(this);
            ability.AbilityStart();
        }
    }

    /// <summary>
    /// The local car never takes server state. Each call overwrites the pending message, so only
    /// the newest one before the next physics step is applied.
    /// </summary>
    public void SetServerMessage(VehicleGameServerMessage gameServerMessage)
    {
        if (controlling)
        {
            return;
        }
        message = gameServerMessage;
    }

    VehicleAI ai;


    VehicleGameServerMessage message;
    /// <summary>
    /// RESERVED FIXED UPDATE
    /// </summary>
    public override void ObjectFixedUpdate()
    {

        if (FunRaceGameController.Instance.FunRaceGameState != GameState.InGame || IsReachedEndPoint)
        {
            return;
        }

        if (!CanSendDataToServer())
        {
            // A pending message for a different playerID is left in place rather than cleared.
            if (message != null && message.playerID == playerID)
            {
                // Wheels, both hubs and the body are all snapped to the received pose and
                // velocities, so the joints start the step from a consistent shape.
                frontWheelRigidbody.angularVelocity = message.angularVelocityFront;
                frontWheelRigidbody.position = new Vector2(message.posXFront, message.posYFront);
                rearWheelRigidbody.angularVelocity = message.angularVelocityRear;
                rearWheelRigidbody.position = new Vector2(message.posXRear, message.posYRear);

                lastSequence = message.actionSequenceNo;

                Rigidbody2D hub0Rigidbody = _hubs[0].GetComponent<Rigidbody2D>();
                hub0Rigidbody.position = new Vector2(message.hubX0, message.hubY0);
                hub0Rigidbody.rotation = message.hub0Rotation;
                hub0Rigidbody.velocity = new Vector2(message.hub0VelX, message.hub0VelY);
                hub0Rigidbody.angularVelocity = message.hub0AngularVel;

                Rigidbody2D hub1Rigidbody = _hubs[1].GetComponent<Rigidbody2D>();
                hub1Rigidbody.position = new Vector2(message.hubX1, message.hubY1);
                hub1Rigidbody.rotation = message.hub1Rotation;
                hub1Rigidbody.velocity = new Vector2(message.hub1VelX, message.hub1VelY);
                hub1Rigidbody.angularVelocity = message.hub1AngularVel;

                SetPosition(new Vector2(message.posX, message.posY));
                SetVelocity(new Vector2(message.velX, message.velY));
                SetAngularVelocity(message.angularVelocity);
                SetRotation(message.rotation);
                // The history is cut down to the single received angular velocity.
                lastAngularVelocities.Clear(); lastAngularVelocities.Add(message.angularVelocity);

                // Cleared so that one message is applied only once.
                message = null;
            }

        }


        foreach (var ability in VehiclePlayerAbilities)
        {
            ability.AbilityFixedUpdate();
        }

        // Counts every step, including those that send nothing. Sends happen on even counts, such
        // as 2, 4 and 6.
        fixedFrameCount++;
        if (fixedFrameCount % 2 == 0)
        {
            if (CanSendDataToServer())
            {
                FunRaceServerEventManager.Instance.AddGameMessageEvent(new FR_GameMessageEvent(FR_GameMessageEvent.FR_GAME_MESSAGE_EVENT.SEND_POSITION_INFO, playerID, null));
            }
        }
    }

    /// <summary>
    /// RESERVED UPDATE
    /// </summary>
    public override void ObjectUpdate()
    {
        // The shadow is updated every frame, even before the race starts or after the finish.
        ShadowUpdate();
        if (FunRaceGameController.Instance.FunRaceGameState != GameState.InGame || IsReachedEndPoint)
        {
            return;
        }

        if (isAIPlayer)
        {
            ai.MyUpdate();
        }

        foreach (var ability in VehiclePlayerAbilities)
        {
            ability.AbilityUpdate();
        }

        if (GetIsGhostEffectActive())
        {
            GhostSpriteController.GhostSpriteUpdate();

            // The limit check runs before the increment, and the increment still runs after a
            // reset. The next activation therefore starts one frame's deltaTime in.
            if (ghostAnimationPlayTime > ghostAnimationPlayTimeLimit)
            {
                SetIsGhostEffectActive(false);
                ghostAnimationPlayTime = 0;
                GhostSpriteController.RemoveGhostsFromSceneStepByStep();
            }

            ghostAnimationPlayTime += Time.deltaTime;
        }
    }

    public bool ShadowUpdate()
    {
        RaycastHit2D hit;

        // Casts straight down up to 100 units. With no hit, the shadow keeps its last pose.
        hit = Physics2D.Raycast(transform.position, Vector2.down, 100, (int)lm);

        if (hit.collider != null)
        {
            // The shadow sits at the ground hit, shifted 0.22 right, and turns to the ground
            // normal's angle.
            shadow.position = hit.point + new Vector2(0.22f, 0);
            float angle = LinearAlgebraHelpers.GetAngle(Vector2.up, hit.normal);
            float distance = transform.position.y - hit.point.y - 1.3f;
            int rotationDir = hit.normal.x >= 0 ? -1 : 1;
            shadow.eulerAngles = new Vector3(0, 0, angle);
            // Vector3.Lerp clamps t to 0..1, so the shadow is full size up to 1.3 units above
            // ground and smallest from 2.3. At 1.8 units, t is 0.5 and the scale is (2.1, 1.15,
            // 1).
            shadow.localScale = Vector3.Lerp(new Vector3(2.6f, 1.3f, 1), new Vector3(1.6f, 1f, 1), distance);
        }

        // Returns false on every path.
        return false;
    }

    #endregion

    /// <summary>
    /// Only PowerupButtonClicked consults this; the rotate methods do not.
    /// </summary>
    bool CanInput()
    {
        return GetIsAlive() && controlling && FunRaceGameController.Instance.FunRaceGameState == GameState.InGame;
    }

    #region Button Methods

    public void RemoteRotateLeftButtonDown(int actionSequence)
    {
        // The sequence is recorded before the shared handler runs, so a repeat of the message
        // fails CheckForControlButtonAction.
        controlButtonActions.Add(actionSequence);
        RotateLeftButtonDown();
    }

    public void RemoteRotateLeftButtonUp(int actionSequence)
    {
        controlButtonActions.Add(actionSequence);
        RotateLeftButtonUp();
    }

    public void RemoteRotateRightButtonDown(int actionSequence)
    {
        controlButtonActions.Add(actionSequence);
        RotateRightButtonDown();
    }

    public void RemoteRotateRightButtonUp(int actionSequence)
    {
        controlButtonActions.Add(actionSequence);
        RotateRightButtonUp();
    }

    /// <summary>
    /// Each press reaches the abilities, but the server event is queued at most once per 0.3 s of
    /// real time for this button state. Presses at 1.0, 1.2 and 1.35 s send at 1.0 and 1.35. A
    /// skipped press does not move the timestamp.
    /// </summary>
    public void RotateLeftButtonDown(bool aiControl = false)
    {
        if (CanSendDataToServer())
        {
            if (Time.realtimeSinceStartup - buttonTimeForLeftDown > .3f)
            {
                if (CanSendDataToServer())
                {
                    FunRaceServerEventManager.Instance.AddGameMessageEvent(new FR_GameMessageEvent(FR_GameMessageEvent.FR_GAME_MESSAGE_EVENT.CONTROL_BUTTON2_DOWN, playerID));
                }
                buttonTimeForLeftDown = Time.realtimeSinceStartup;
            }
        }

        foreach (var ability in VehiclePlayerAbilities)
        {
            ability.RotateLeftButtonDown();
        }
    }

    /// <summary>
    /// Same throttle as the down handler, with its own timestamp for the release.
    /// </summary>
    public void RotateLeftButtonUp(bool aiControl = false)
    {
        if (CanSendDataToServer())
        {
            if (Time.realtimeSinceStartup - buttonTimeForLeftUp > .3f)
            {
                if (CanSendDataToServer())
                {
                    FunRaceServerEventManager.Instance.AddGameMessageEvent(new FR_GameMessageEvent(FR_GameMessageEvent.FR_GAME_MESSAGE_EVENT.CONTROL_BUTTON2_UP, playerID));
                }
                buttonTimeForLeftUp = Time.realtimeSinceStartup;
            }
        }

        foreach (var ability in VehiclePlayerAbilities)
        {
            ability.RotateLeftButtonUp();
        }
    }

    /// <summary>
    /// Right-rotation press: the same 0.3 s throttle with a separate timestamp and the
    /// CONTROL_BUTTON3 event.
    /// </summary>
    public void RotateRightButtonDown(bool aiControl = false)
    {
        if (CanSendDataToServer())
        {
            if (Time.realtimeSinceStartup - buttonTimeForRightDown > .3f)
            {
                if (CanSendDataToServer())
                {
                    FunRaceServerEventManager.Instance.AddGameMessageEvent(new FR_GameMessageEvent(FR_GameMessageEvent.FR_GAME_MESSAGE_EVENT.CONTROL_BUTTON3_DOWN, playerID));
                }
                buttonTimeForRightDown = Time.realtimeSinceStartup;
            }
        }

        foreach (var ability in VehiclePlayerAbilities)
        {
            ability.RotateRightButtonDown();
        }
    }

    /// <summary>
    /// Right-rotation release: the same pattern again, with a fourth independent timestamp.
    /// </summary>
    public void RotateRightButtonUp(bool aiControl = false)
    {
        if (CanSendDataToServer())
        {
            if (Time.realtimeSinceStartup - buttonTimeForRightUp > .3f)
            {
                if (CanSendDataToServer())
                {
                    FunRaceServerEventManager.Instance.AddGameMessageEvent(new FR_GameMessageEvent(FR_GameMessageEvent.FR_GAME_MESSAGE_EVENT.CONTROL_BUTTON3_UP, playerID));
                }
                buttonTimeForRightUp = Time.realtimeSinceStartup;
            }
        }

        foreach (var ability in VehiclePlayerAbilities)
        {
            ability.RotateRightButtonUp();
        }
    }
    #endregion

    public bool CheckForControlButtonAction(int actionSequence)
    {
        // A small sequence arriving after more than 15 recorded ones is taken as a restarted
        // counter, and the list is reset to the -1 sentinel. For example, 3 after sixteen entries
        // ending in 40 is accepted, while 3 after fewer entries is rejected because it is not
        // above 40.
        if (actionSequence < 10 && controlButtonActions.Count > 15)
        {
            controlButtonActions.Clear();
            controlButtonActions.Add(-1);
        }

        // The check only tests and does not record; the Remote rotate methods add the sequence.
        return !controlButtonActions.Contains(actionSequence) && controlButtonActions[controlButtonActions.Count - 1] < actionSequence;
    }

    public void PowerupButtonClicked(bool aiControl = false)
    {
        // AI callers pass aiControl to bypass CanInput, but every caller still needs an unfinished
        // race and a held powerup.
        if (!CanInput() && !aiControl)
        {
            return;
        }
        if (!IsReachedEndPoint && HasPowerup())
        {
            BasePowerupManager.Instance.UsePowerUp(currentPowerUp, playerID);
        }
    }

    /// <summary>
    /// Lookups only. Recording is done by CreateRemotePlayerPowerup and OnRemoteHit.
    /// </summary>
    public bool CheckAvailabilityCreatePowerup(int sequenceNo)
    {
        return !createSequence.Contains(sequenceNo);
    }

    public bool CheckAvailabilityHitPowerup(int sequenceNo)
    {
        return !hitSequence.Contains(sequenceNo);
    }

    /// <summary>
    /// The playerID parameter hides the field, so the sender's id from the message is passed on,
    /// not this car's.
    /// </summary>
    public void CreateRemotePlayerPowerup(PowerUpType type, int playerID, int powerupID, int actionSequence)
    {
        if (!CheckAvailabilityCreatePowerup(actionSequence))
            return;

        createSequence.Add(actionSequence);
        BasePowerupManager.Instance.UsePowerUp(type, playerID, powerupID);
    }


    public override void OnRemoteHit(PowerUpType type, int powerupID, int powerupUserID, int actionSequence)
    {
        // Mine hits are tracked 1000 higher so they do not collide with other hits of the same
        // number. Sequence 7 for a mine is stored as 1007 and does not block a missile hit
        // numbered 7.
        if (type == PowerUpType.CarMine)
            actionSequence += 1000;


        if (!CheckAvailabilityHitPowerup(actionSequence))
            return;

        hitSequence.Add(actionSequence);

        // Every handled type also logs the attacker and this car to GameFlowInfo. Other types
        // record the sequence and do nothing more.
        switch (type)
        {
            case PowerUpType.CarFreeze:
                ApplyPowerUpUsage(PowerUpType.CarFreeze);
                GameFlowInfo.Instance.SetNewItemWithTwo(powerupUserID, playerID, PowerUpType.CarFreeze);
                break;
            case PowerUpType.CarMine:
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.death, null));
                // The mine may already be gone from the scene dictionary, so it is deactivated
                // only if still present.
                if (BasePowerupManager.Instance.PowerupItemsOnSceneDictionary.ContainsKey(powerupID))
                {
                    BasePowerupManager.Instance.PowerupItemsOnSceneDictionary[powerupID].Deactivate();
                }
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.explosion, null));
                GameFlowInfo.Instance.SetNewItemWithTwo(powerupUserID, playerID, PowerUpType.CarMine);
                break;
            case PowerUpType.CarMissile:
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.death, null));
                FunRaceSounds.AudioController.Instance.PlaySound(FunRaceSounds.SoundTypes.missileExplode, objectTransform.position);
                GameFlowInfo.Instance.SetNewItemWithTwo(powerupUserID, playerID, PowerUpType.CarMissile);
                break;
            case PowerUpType.CarUnbalancer:
                // Remote unbalancer hits always act on the front wheel.
                ExecuteUnBalancer(FrontWheelData);
                GameFlowInfo.Instance.SetNewItemWithTwo(powerupUserID, playerID, PowerUpType.CarUnbalancer);
                break;
            case PowerUpType.CarMinimalisation:
                ApplyPowerUpUsage(PowerUpType.CarMinimalisation);
                GameFlowInfo.Instance.SetNewItemWithTwo(powerupUserID, playerID, PowerUpType.CarMinimalisation);
                break;
            default:
                break;
        }
    }

    public override void StopPlayerAbilities(float stopTime)
    {
        foreach (var ability in VehiclePlayerAbilities)
        {
            ability.Stop(stopTime);
        }
    }

    /// <summary>
    /// Duplicates are allowed. RemoveEffectedPowerUp removes one occurrence per call.
    /// </summary>
    public void AddEffectedPowerUp(PowerUp powerUp)
    {
        _effectedPowerUps.Add(powerUp);
    }

    public void RemoveEffectedPowerUp(PowerUp powerUp)
    {
        if (_effectedPowerUps.Contains(powerUp))
        {
            _effectedPowerUps.Remove(powerUp);
        }
    }

    public override void ManipulateVelocity(float modifier)
    {
        // Only the body's velocities are scaled and the wheels keep theirs. A modifier of 0.5
        // halves both.
        ObjectRigidbody.angularVelocity *= modifier;
        ObjectRigidbody.velocity *= modifier;
    }

    public override void DisconnectPlayer()
    {
        // Runs the same slow stop as finishing, but leaves IsReachedEndPoint unset.
        isDisconnected = true;
        StartCoroutine(StopPlayerSlowly());
    }

    public override void FinishGame(long finishTime)
    {
        // Play count and save happen only for the local car's first finish, since the flag is
        // still false at that point.
        if (controlling && !IsReachedEndPoint)
        {
            EventManager.Instance.ControlledPlayerFinishTheRace();

            UserDataManager.Instance.userData.AddPlayCount(GameType.Car);
            UserDataManager.Instance.SaveUserData();
        }

        GhostSpriteController.ChangeVisibilityGhosts(false);
        EngineAudioSource.pitch = 0f;
        // The audio and ghost reset run before this guard, so they happen again on every repeated
        // finish call. The finish time and the stopping sequence are guarded here.
        if (IsReachedEndPoint)
        {
            return;
        }
        this.finishTime = finishTime;
        // Setting this flag makes ObjectFixedUpdate and ObjectUpdate return early from now on.
        IsReachedEndPoint = true;

        if (Rank == 1)
        {
            FunRaceSounds.AudioController.Instance.PlaySound(FunRaceSounds.SoundTypes.gameFinish, transform.position);
        }

        foreach (var ability in VehiclePlayerAbilities)
        {
            ability.Stop(100, false);
        }

        GameFlowInfo.Instance.SetNewItemWithOne(playerID);

        StartCoroutine(StopPlayerSlowly());
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        // Mines and powerup boxes are resolved here only in bot games. Accelerator, missile and
        // ramp contacts are handled in every game.
        if (collider.CompareTag("Mine") && Singleton<SocketTCP>.Instance.IsBotGame())
        {
            // A hit needs a car this client drives, someone else's mine, no shield and no negative
            // effect already active. Types and the owner id are sent as bytes.
            if (CanControlOrAI()
                && collider.GetComponent<PowerUpItem>().OwnerID != playerID
                && !IsProtected
                && !IsEffectedByANegativePower)
            {
                BasePowerupManager.Instance.DeactivatePowerUpObject(PowerUpType.CarMine, collider.gameObject);
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.death, null));
                if (CanSendDataToServer())
                {
                    object[] param = new object[2];
                    param[0] = (byte)PowerUpType.CarMine;
                    param[1] = (byte)collider.GetComponent<PowerUpItem>().OwnerID;

                    FunRaceServerEventManager.Instance.AddGameMessageEvent(new FR_GameMessageEvent(FR_GameMessageEvent.FR_GAME_MESSAGE_EVENT.SEND_HIT_MESSAGE, playerID, param));
                }
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.explosion, null));
                GameFlowInfo.Instance.SetNewItemWithTwo(collider.GetComponent<PowerUpItem>().OwnerID, playerID, PowerUpType.CarMine);
            }
            else if (IsEffectedByANegativePower
                && collider.GetComponent<PowerUpItem>().OwnerID != playerID)
            {
                BasePowerupManager.Instance.DeactivatePowerUpObject(PowerUpType.CarMine, collider.gameObject);
            }
        }
        else if (collider.CompareTag("Accelerator"))
        {
            OnEnterAccelerator();
        }
        else if (collider.CompareTag("Missile"))
        {
            PowerUpItem missile = collider.GetComponent<PowerUpItem>();
            // Only the missile's target reacts. The collider is disabled first so the same missile
            // cannot trigger again.
            if (CanControlOrAI()
                && missile.GetTargetId() == playerID
                && IsHittable(missile.OwnerID))
            {
                collider.GetComponent<BoxCollider2D>().enabled = false;
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.death, null));// death
                visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.explosion, null));
                if (CanSendDataToServer())
                {
                    object[] param = new object[2];
                    param[0] = (byte)PowerUpType.CarMissile;
                    param[1] = (byte)collider.GetComponent<PowerUpItem>().OwnerID;

                    FunRaceServerEventManager.Instance.AddGameMessageEvent(new FR_GameMessageEvent(FR_GameMessageEvent.FR_GAME_MESSAGE_EVENT.SEND_HIT_MESSAGE, playerID, param));
                }
                GameFlowInfo.Instance.SetNewItemWithTwo(collider.GetComponent<PowerUpItem>().OwnerID, playerID, PowerUpType.CarMissile);
            }
        }
        else if (collider.CompareTag("PowerUp") && Singleton<SocketTCP>.Instance.IsBotGame())
        {
            // The box collider is disabled before collecting so it cannot be picked twice. Only
            // the local car updates the powerup UI, and remote human cars do nothing.
            if (controlling)
            {
                FunRaceSounds.AudioController.Instance.PlaySound(FunRaceSounds.SoundTypes.powerUpCollect, objectTransform.position);
                collider.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                SetNewRandomPowerUp();
                PowerupUIController.Instance.SetPowerupFilled();
                int powerupBoxID = collider.gameObject.GetComponent<PowerupBox>().PowerupBoxID;
                PowerUpBoxManager.Instance.SetPowerupBoxCollected(powerupBoxID);
            }
            else if (isAIPlayer)
            {
                FunRaceSounds.AudioController.Instance.PlaySound(FunRaceSounds.SoundTypes.powerUpCollect, objectTransform.position);
                collider.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                SetNewRandomPowerUp();
                int powerupBoxID = collider.gameObject.GetComponent<PowerupBox>().PowerupBoxID;
                PowerUpBoxManager.Instance.SetPowerupBoxCollected(powerupBoxID);
            }
        }
        else if (collider.CompareTag("Ramp"))
        {
            Vector2 direction = collider.GetComponent<VehicleRampView>().GetDirection();
            OnEnterRamp(direction);
        }
    }

    /// <summary>
    /// RAMP'E GIRILDIGIN ANDA BU FUNCTION CALISIYOR
    /// </summary>
    /// <param name="direction"></param>
    private void OnEnterRamp(Vector2 direction)
    {
        // The ramp push scales with body mass, which is 35 after ObjectStart, giving 15750 along
        // the ramp direction. The extra 100 to the right is not mass-scaled.
        float force = 450;

        ObjectRigidbody.AddForce(direction * force * ObjectRigidbody.mass);

        ObjectRigidbody.AddForce(Vector2.right * 100);

        visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.ghostEffect, new object[] { 1.0f }));
    }

    /// <summary>
    /// True for one second after an unbalancer hit. With overlapping hits, the first coroutine
    /// clears it one second after the first hit.
    /// </summary>
    public bool enterUnbalancer = false;

    public void OnEnterUnBalancer(int colliderId, Wheel wheel, int powerupUserID)
    {
        // Acts only when colliderId differs from this car's id, and the same colliderId goes into
        // the hit message's owner slot.
        if (colliderId != playerID)
        {
            enterUnbalancer = true;
            ExecuteUnBalancer(wheel);

            if (CanSendDataToServer())
            {
                object[] param = new object[2];
                param[0] = (byte)PowerUpType.CarUnbalancer;
                param[1] = (byte)colliderId;

                FunRaceServerEventManager.Instance.AddGameMessageEvent(new FR_GameMessageEvent(FR_GameMessageEvent.FR_GAME_MESSAGE_EVENT.SEND_HIT_MESSAGE, playerID, param));
            }

            StartCoroutine(AfterEnterUnbalancer());
            GameFlowInfo.Instance.SetNewItemWithTwo(powerupUserID, playerID, PowerUpType.CarUnbalancer);
        }
    }

    IEnumerator AfterEnterUnbalancer()
    {
        yield return new WaitForSeconds(1f);
        enterUnbalancer = false;
    }

    private void ExecuteUnBalancer(Wheel wheel)
    {
        // Horizontal speed is removed while vertical speed is kept, then the wheel gets a 30000
        // push along the body's local up.
        ObjectRigidbody.velocity = new Vector2(0, ObjectRigidbody.velocity.y);
        wheel.GetRigidbody2D().AddForce(objectTransform.up * 30000);
        FunRaceSounds.AudioController.Instance.PlaySound(FunRaceSounds.SoundTypes.unbalancerHit, objectTransform.position);
    }

    private void OnEnterAccelerator()
    {
        // The body and each wheel get 200 × body mass, which is 7000 at mass 35, along the body's
        // right. The wheels use the body's mass, not their own.
        float force = 200;

        ObjectRigidbody.AddForce(objectTransform.right * force * ObjectRigidbody.mass);

        foreach (var wheel in _wheels)
        {
            wheel.GetRigidbody2D().AddForce(objectTransform.right * force * ObjectRigidbody.mass);
        }

        visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.ghostEffect, new object[] { 1.0f }));
        FunRaceSounds.AudioController.Instance.PlaySound(FunRaceSounds.SoundTypes.speeder, objectTransform.position);
    }


    public void OnRemoteFinish(long finishTime)
    {
        // Repeated remote finishes reach the guard in FinishGame, so the finish time is set only
        // once.
        FinishGame(finishTime);
    }

    public override void OnPodium(Places place)
    {
        // The rank comes from finishPlace, not from place. Places 1 to 3 spawn a podium figure and
        // the car moves to it, and the car, its wheels and its shadow are hidden in every case.
        int placeIndex = finishPlace - 1;
        shadow.gameObject.SetActive(false);
        SetRank(placeIndex);
        if (place.position > 3 || place.position < 1)
        {
            gameObject.SetActive(false);
        }
        else
        {
            PlatformPlayer newObject = FunRaceGameController.Instance.CharacterBuilder.GenerateratePlatformPlayer(System.Convert.ToInt32(SkinID), Nickname, playerLevel, place.position, controlling);
            objectTransform.position = newObject.transform.position;
        }
        rearWheelRigidbody.gameObject.SetActive(false);
        frontWheelRigidbody.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Zeroes the motor of every WheelJoint2D on this object and sets break force and torque to
    /// 100. Unity breaks a joint whose load passes these limits, and the wheel spin is reset.
    /// </summary>
    public void StopPlayer(float duration = 1000)
    {
        StopPlayerAbilities(duration);
        WheelJoint2D[] joints = GetComponents<WheelJoint2D>();
        foreach (WheelJoint2D joint in joints)
        {
            JointMotor2D motor = joint.motor;
            motor.maxMotorTorque = 0;
            motor.motorSpeed = 0;
            joint.motor = motor;
            joint.breakForce = 100;
            joint.breakTorque = 100;
        }
        rearWheelRigidbody.angularVelocity = 0;
        frontWheelRigidbody.angularVelocity = 0;
    }

    IEnumerator StopPlayerSlowly()
    {
        // StopPlayer runs 50 times about 0.01 s apart, so it holds the stop against leftover
        // motion. One second later, all three bodies stop being simulated.
        var wait = new WaitForSeconds(.01f);
        for (int i = 0; i < 50; i++)
        {
            StopPlayer();
            yield return wait;
        }
        yield return new WaitForSeconds(1);
        rearWheelRigidbody.simulated = false;
        frontWheelRigidbody.simulated = false;
        ObjectRigidbody.simulated = false;
    }

    IEnumerator startChanging()
    {
        // After two seconds the body moves 2 units up and right, and the wheels snap to the
        // positions of children 2 and 3.
        yield return new WaitForSeconds(2f);
        objectTransform.position += new Vector3(2, 2, 0);
        frontWheelRigidbody.transform.position = objectTransform.GetChild(2).transform.position;
        rearWheelRigidbody.transform.position = objectTransform.GetChild(3).transform.position;
    }

    public bool IsAlive()
    {
        // A frozen car counts as not alive here even if GetIsAlive is true.
        return !IsFreezed && GetIsAlive();
    }

    #region Character

    /// <summary>
    /// Oyuncu tipini class'a set eder, bu tipte list'ten bulunan bir karakterin class'i olacak
    /// </summary>
    /// <param name="type"></param>
    public void SetCharacterType(ECharacterType type)
    {
        _characterType = type;
    }

    public ECharacterType GetCharacterType()
    {
        return _characterType;
    }

    #endregion

    private void StartProtection()
    {
        // The string forms let a new shield stop the running timer and start over, instead of two
        // timers overlapping.
        StopCoroutine("ProtectPlayer");
        StartCoroutine("ProtectPlayer");
    }

    private IEnumerator ProtectPlayer()
    {
        float duration = BasePowerupManager.Instance.GetPowerUpEffectTime(PowerUpType.CarShield);

        IsProtected = true;
        yield return new WaitForSeconds(duration);
        IsProtected = false;
    }

    public override void TurnToBot()
    {
        // Uses whatever botLevel holds; Init sets it only for cars that were AI at start.
        ai = new VehicleAI(this);
        ai.ChangeAILevel(botLevel);
        isAIPlayer = true;
    }

    public override void DeleteAllActionSequenceNo()
    {
        controlButtonActions.Clear();
        createSequence.Clear();
        hitSequence.Clear();

        // The -1 sentinel must come back, because CheckForControlButtonAction reads the last
        // element and an empty list would throw.
        controlButtonActions.Add(-1);
    }

    public override AIBase GetControllerAI()
    {
        return ai;
    }

    public override void SetAIAbilities(int level)
    {
        // Requires ai to exist already, from ObjectStart or TurnToBot.
        ai.ChangeAILevel(level);
        ai.SetControlledPlayer();
    }

    /// <summary>
    /// Reset to one entry, the received angular velocity, each time a server state is applied.
    /// </summary>
    List<float> lastAngularVelocities = new List<float>();

    int fixedFrameCount = 0;

    public Transform testFrontWheel;
    public Transform testRearWheel;
}
