using System;
using System.Collections;
using UnityEngine;

using Spine;
using Spine.Unity;
using FunRaceCommons;

/// <summary>
/// Abstract race participant, either local, remote or AI. It keeps rank, nickname, power-up,
/// cooldown, protection and freeze state, and pushes visual changes through the required
/// VisualComponentController.
/// </summary>
[RequireComponent(typeof(VisualComponentController))]
[AddComponentMenu("Transform/Follow Transform")]
public abstract class BasePlayer : MobilePhysicsObject2D
{
	protected FunRacePlayerDutyComponent PLAYER_DUTY_FLAG;

	protected CharacterInfo CurrentCharacterInfo;
	/// <summary>
	/// Seconds an AI bot waits after using a power-up before it receives a new one.
	/// </summary>
	private const float DEFAULT_COOL_DOWN_LENGTH = 12.0f;
	private float coolDownTime = DEFAULT_COOL_DOWN_LENGTH;
	private bool isPlayerFinished;
	private int[] characterSkillList;

	public VisualComponentController visualComponentController;
	public BaseSpineAnimController AnimController;
	public BasePowerUpComponent[] PowerUpComponents;
	protected int powerupUseActionNo = 1;
	public bool isAIPlayer;

	protected PowerUpType currentPowerUp;

	[SerializeField]
	private int playerId;

	private string userId;
	private int skinId;
	[SerializeField]
	protected bool onGround;

	private bool isReachedEndPoint;
	public int Rank = 0;
	public ParticleController PlayerParticleController;
	public float colliderHeight;
	public float colliderWidth;
	public PowerUpType lastPowerupType;


	protected const int InGameActionNumber = 5002;
	public bool networkGame;
	public bool controlling;

	[SerializeField]
	private bool alive = true;
	[SerializeField]
	public bool isFinished = false;

	protected DateTime _startTime;
	public long finishTime;

	protected byte playerLevel;
	protected byte botLevel;
    protected FunRaceCommons.ECharacterType _characterType;
    public Transform shadow;
	public string playerRulerImageName;
	
	[NonSerialized]
	public GameObject arrow;
	public TMPro.TextMeshPro NicknameContainer;

	[SerializeField]
	protected bool _isProtected;
	[SerializeField]
	protected bool _isFreezed;
	[SerializeField]
	protected bool _hasRebornProtection = false;

	public float RayColliderHeight;
	public LayerMask lm;
	public int finishPlace;
	public float raceTime;
	public bool isDisconnected;

	private bool _isSizeChanged;
	private bool _isGhostEffectActive;

	public long CurrentTime
	{
		get
		{
			// Milliseconds since StartGame. It is meaningless before StartGame has set _startTime.
			return (long)(DateTime.UtcNow - _startTime).TotalMilliseconds;
		}
	}

	public byte PlayerLevel
	{
		get { return playerLevel; }
		set { playerLevel = value; }
	}

	public byte BotLevel
	{
		get { return botLevel; }
		set { botLevel = value; }
	}

	/// <summary>
	/// When no name is set, the getter generates and stores a random one on first read, so later
	/// reads return the same name.
	/// </summary>
	public string Nickname
	{
		get
		{
			if (string.IsNullOrEmpty(ObjectName))
			{
				NameGenerator nameGenerator = new NameGenerator();
				ObjectName = nameGenerator.GetName();
			}
			return ObjectName;
		}
		set
		{
			ObjectName = value;
			// Names longer than 7 characters are shown as their first 6 characters plus "..". For
			// example, "Speedster" is shown as "Speede..".
			if (ObjectName.Length <= 7)
			{
				NicknameContainer.SetText(ObjectName);
			}
			else
			{
				NicknameContainer.SetText(ObjectName.Substring(0, 6) + "..");
			}
		}
	}

	public bool IsProtected
	{
		get { return _isProtected; }
		set {
			// Visual effects are sent only when the value actually changes, so setting the same
			// value twice does not re-trigger the shield effect.
			if(_isProtected != value)
			{
				_isProtected = value;
				visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.shield, _isProtected));
			}
		}
	}

	public bool IsFreezed
	{
		get { return _isFreezed; }
		set {
			if(_isFreezed != value)
			{
				_isFreezed = value;
				visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.freeze, _isFreezed));
			}
		}
	}

	public bool GetHasRebornProtection()
	{
		return _hasRebornProtection;
	}

	public void SetHasRebornProtection(bool hasRebornProtection)
	{
		_hasRebornProtection = hasRebornProtection;
	}

	public virtual void StopPlayerAbilities(float stopTime)
	{
	}

	////<summary>
	//// Function for changing the collider shared material on the run time. Should be define for each character.
	////</summary>
	public virtual void ChangeColliderSharedMaterial(PhysicsMaterial2D sharedMaterial)
	{
	}

	////<summary>
	//// Funtion for changing the motion state of all character, currently used to change charleston motion state between running and sliding.
	////</summary>
	public virtual void ChangeCharacterMotionState(SpineAnimationTypes state)
	{
	}

	////<summary>
	//// Function for decreasing size of character and collider. It is currently only used by Louise's ability.
	////</summary>
	public virtual void DecreaseColliderSize(float scaleFactor)
	{
	}
	
	////<summary>
	//// Function for setting character size to default and collider size back to initial.
	////</summary>
	public virtual void SetDefaultColliderSize(float scaleFactor)
	{
	}
	
	////<summary>
	//// Function for getting Collider2D.
	////</summary>	
	public virtual object GetCollider2D()
	{
		return default(object);
	}

	////<summary>
	//// This function returns wether character is changed i.e decreased or incresed, sze by ability or any other effect.
	////</summary>	
	public bool IsSizeChanged
	{
		get{ return _isSizeChanged; }
		set{ _isSizeChanged = value;}
	}

	////<summary>
	//// This function sets wether ghost effect is active for controlled character. Compereson of characters is made with playerID in powerupManager, 
	//// because even other artificial intelligence characters has their own ghost effect when get power up.
	////</summary>	
	public virtual void SetIsGhostEffectActive(bool value)
	{
		_isGhostEffectActive = value;
	}
	
	////<summary>
	//// This function returns wether ghost effect is active for controlled character.
	////</summary>	
	public bool GetIsGhostEffectActive()
	{
		return _isGhostEffectActive;
	}

	public bool IsHittable(int powerUpUserId)
	{
		// A player cannot hit itself, and anyone dead, finished, shielded or under reborn
		// protection is immune.
		return playerID != powerUpUserId && GetIsAlive() && !IsReachedEndPoint && !isFinished && !IsProtected && !GetHasRebornProtection();
	}

	public virtual void SendHitMessage(PowerUpType type, int id, int powerupID)
	{
	}

	private Vector3 v3FirstCheckPos;
	private Vector3 v3FinalCheckPos;

	
	////<summary>
	//// Sets the initial distance check position of AI
	////</summary>
	public void SetFirstCheckPos()
	{
		v3FirstCheckPos = transform.position;
	}

	////<summary>
	//// Sets the final distance check position of AI
	////</summary>
	public void SetFinalCheckPos()
	{
		v3FinalCheckPos = transform.position;
	}
	
	////<summary>
	//// Compares the initial checkpoint with the current position to see if the AI has progressed on the course. If they are within the threshold
	//// it returns true, else it returns false
	////</summary>
	public bool CalculateAFKStatus(float afkThreshold)
	{
		bool retVal;
		// "AFK" means the player is still within afkThreshold of the first check position.
		// SetFirstCheckPos must have been called before this, or the comparison is against the
		// origin.
		if(Vector3.Distance (v3FirstCheckPos, transform.position) <= afkThreshold)
		{
			retVal = true;
		}
		else
		{
			retVal = false;
		}
		
		return retVal;
	}

	////<summary>
	//// Enables the AI to have different ability in different levels .
	////</summary>
	public virtual void SetAIAbilities(int level)
	{

	}

	////<summary>
	//// To manipulate speed of AI, currently used with frozen powers-up
	////</summary>
	public virtual void ManipulateVelocity(float modifier)
	{
		// Scales both velocity components, so a modifier of 0.5 halves the current speed and 0
		// stops the body.
		ObjectRigidbody.velocity = new Vector2(ObjectRigidbody.velocity.x * modifier, ObjectRigidbody.velocity.y * modifier);
	}

	////<summary>
	//// This method is called when the tutorial players button should be clicked by the AI.
	////</summary>
	public virtual void StartTutorialButtonChecks()
	{
	}

	public abstract void Init(params object[] initializerList);

	public abstract void TurnToBot();
	public abstract void DeleteAllActionSequenceNo();
	public abstract void OnRemoteHit(PowerUpType type, int powerupID, int powerupUserID, int actionSequence);

	public abstract void FinishGame(long finishTime);

	public abstract void DisconnectPlayer();
	public abstract void ParseServerMessage(GameServerMessage message);
	public abstract void OnPodium(Places place);

	public abstract BasePlayer GetBase();
	public abstract AIBase GetControllerAI();

	/*########## ######### ######### #########*/
	/*########## ######### ######### #########*/
	/*#region Event Functions*/
	/******************************************/
	/******************************************/
	protected BasePlayer()
	{
	}

	/// <summary>
	/// When the controlled player finishes, bots return to the normal cooldown and the tutorial
	/// doubling is no longer applied.
	/// </summary>
	private void EventManager_OnControlledPlayerFinish()
	{
		isPlayerFinished = true;
		coolDownTime = DEFAULT_COOL_DOWN_LENGTH;
	}
	
	public int GetCharacterSkillPercantage(FunRaceCommons.CharacterCommons.CharacterSkills skill)
	{
		// The skill enum value is used as an index into a 15-slot array created in ObjectAwake, so
		// skill values must stay below 15.
		return characterSkillList[(int)skill];
	}

	public void AddCharacterSkill(FunRaceCommons.CharacterCommons.CharacterSkills skill, int value)
	{
		characterSkillList[(int)skill] = value;
	}

	public void SetCharacterInfo(CharacterInfo info)
	{
		this.CurrentCharacterInfo = info;
	}

	public CharacterInfo GetCurrentCharacterInfo()
	{
		return CurrentCharacterInfo;
	}
	/*######### ########### ######### ###########*/
	/*#region GETTER and SETTER Functions*/
	/**************************************/
	/**************************************/
	public virtual void SendPowerupUse(PowerUpType type, int powerupID)
	{
	}

	/*| PlayerID Getter and Setter |#########################################################*/
	public int playerID
	{
		get
		{
			return playerId;
		}
		set
		{
			playerId = value;
		}
	}
	/**************************************************************************************/
	
	/*| UserID Getter and Setter |#########################################################*/
	public string userID
	{
		get
		{
			return userId;
		}
		set
		{
			userId = value;
		}
	}
	/**************************************************************************************/
	
	/*| SkinID Getter and Setter |#########################################################*/
	public int SkinID
	{
		get
		{
			return skinId;
		}
		set
		{
			skinId = value;
		}
	}
	/**************************************************************************************/
	
	/*| OnGround Getter and Setter |#########################################################*/
	public bool OnGround
	{
		get
		{
			return onGround;
		}
		set
		{
			onGround = value;
		}
	}
	/**************************************************************************************/
	
	/*| IsReachedEndPoint Getter and Setter |#########################################################*/
	public bool IsReachedEndPoint
	{
		get
		{
			return isReachedEndPoint;
		}
		set
		{
			isReachedEndPoint = value;
		}
	}
	/**************************************************************************************/
	
	/*########## ########## ########## ##########*/
	/*########## ########## ########## ##########*/
	/*#endregion GETTER and SETTER Functions*/
	/*######### ########### ########### ##########*/
	/*########## ########## ########## ##########*/
	/*####################*/
	/*#region FUNCTIONS*/
	/*##################*/
	public override void ObjectAwake()
	{
		// Created in ObjectAwake so the skill list exists before any start-time code reads or
		// writes skills.
		PLAYER_DUTY_FLAG = new FunRacePlayerDutyComponent();
		characterSkillList = new int[(int)FunRaceCommons.CharacterCommons.CharacterSkills.Count];
	}

	public override void ObjectStart()
	{
		base.ObjectStart();
		visualComponentController = GetComponent<VisualComponentController>();
		visualComponentController.Initialize(this);
		InitPowerUpComponents();
		Rank = 0;
		onGround = true;
		alive = true;
		powerupUseActionNo = 1;
		// Any game that is not a bot game counts as networked, which controls whether
		// CanSendDataToServer reports true.
		networkGame = !Singleton<SocketTCP>.Instance.IsBotGame();

		if (FunRaceGameController.Instance.IS_TUTORIAL && isAIPlayer)
		{
			if (!isPlayerFinished)
			{
				// AI opponents in the tutorial wait twice as long, 24 seconds, between power-ups,
				// unless the player has already finished.
				coolDownTime = DEFAULT_COOL_DOWN_LENGTH * 2;
			}
		}

		if (isAIPlayer)
		{
			// Only AI players subscribe to the player-finish event; this class does not
			// unsubscribe.
			EventManager.OnControlledPlayerFinish += EventManager_OnControlledPlayerFinish;
		}
	}

	public void InitPowerUpComponents()
	{
		for (int i = 0; i < PowerUpComponents.Length; i++)
		{
			PowerUpComponents[i].Init(this);
		}
	}

	public void SetFinishText()
	{
		int maxNicknameLength = 5;

		// A better rank gets a higher sorting order, so first place, at 29, draws above the
		// others.
		NicknameContainer.sortingOrder = 30 - Rank;

		string nickname = Nickname;
		nickname = nickname.Length > maxNicknameLength ? nickname.Substring(0, maxNicknameLength) : nickname;
		NicknameContainer.text = nickname;
	}

	public void SetRank(int rank)
	{
		// The rank is frozen once a player has finished.
		if (isFinished)
			return;

		if (this.Rank != rank)
		{
			// The label is the rank, a dot and the name, cut to 7 characters with no ellipsis. For
			// example, rank 2 with "Speedster" shows "2.Speed".
			string nickname = rank + "." + Nickname;
			if (nickname.Length > 7)
			{
				NicknameContainer.text = nickname.Substring(0, 7);
			}
			else
			{
				NicknameContainer.text = nickname;
			}
			if (controlling)
			{
				DataEventManager.Instance.SetDataEvent(DataEventType.RANKING_CHANGED, null);
				if (rank == 1)
					DataEventManager.Instance.SetDataEvent(DataEventType.PLAYER_HAS_FIRST_PLACE, null);
			}
		}

		this.Rank = rank;
	}

	public void Kicked()
	{
		isReachedEndPoint = true;
	}

	public void AddPowerup()
	{
		if (controlling || isAIPlayer)
		{
			currentPowerUp = BasePowerupManager.Instance.GetRandomPowerup(isAIPlayer, playerID);
			lastPowerupType = currentPowerUp;
		}
	}

	public void AddPowerup(int powerupID)
	{
		// Only the local player gets the UI fill and the pickup sound. Players that are neither
		// local nor AI leave currentPowerUp unchanged but still copy it into lastPowerupType.
		if (controlling)
		{
			PowerupUIController.Instance.SetPowerupFilled();
			FunRaceSounds.AudioController.Instance.PlaySound(FunRaceSounds.SoundTypes.powerUpCollect, objectTransform.position);
			currentPowerUp = BasePowerupManager.Instance.GetRandomPowerup(isAIPlayer, playerID, powerupID);
		}
		else if (isAIPlayer)
		{
			currentPowerUp = BasePowerupManager.Instance.GetRandomPowerup(isAIPlayer, playerID, powerupID);
		}

		lastPowerupType = currentPowerUp;
	}

	public bool HasPowerup()
	{
		return currentPowerUp != PowerUpType.none;
	}

	public void SetNewRandomPowerUp(bool isCoolDown = false)
	{
		// When called from the cooldown, a power-up the player already holds is kept rather than
		// replaced.
		if (isCoolDown)
		{
			if (HasPowerup())
			{
				return;
			}
		}

		currentPowerUp = BasePowerupManager.Instance.GetRandomPowerup(isAIPlayer, playerID);
		lastPowerupType = currentPowerUp;
		// A string-based stop only matches a coroutine that was started with the same string name,
		// as PowerupUsed does.
		StopCoroutine("CooldownControl");
	}

	IEnumerator CooldownControl()
	{
		// coolDownTime is read when the wait begins, so a later change does not affect a wait
		// already running.
		yield return new WaitForSeconds(coolDownTime);
		SetNewRandomPowerUp(true);
	}

	public virtual void UpdatePosAndVelocity(GameServerMessage message)
	{
		SetPosition(new Vector2(message.posX, message.posY));
		SetVelocity(new Vector2(message.velX, message.velY));
	}

	public void PowerupUsed(bool isBot = false)
	{
		currentPowerUp = PowerUpType.none;
		// The cooldown refill only happens for bots in offline bot games. In networked games, new
		// power-ups must come from pickups.
		if (isBot && Singleton<SocketTCP>.Instance.IsBotGame())
		{
			StartCoroutine("CooldownControl");
		}
	}

	public void StartGame()
	{
		if (arrow != null)
		{
			arrow.SetActive(false);
		}
		_startTime = DateTime.UtcNow;
	}

	public void SetEndInfo(int place, float time)
	{
		// A negative place marks a disconnected player and is counted back from 5. For example, -1
		// becomes 4 and -2 becomes 3.
		if (place < 0)
		{
			isDisconnected = true;
			place = 5 + place;
		}
		finishPlace = place;
		raceTime = time;
	}

	public bool CanControlOrAI()
	{
		return controlling || isAIPlayer;
	}

	public void SendFinishMessage()
	{
		if (CanControlOrAI())
		{
			FinishGame(CurrentTime);
		}
	}

	public void SendDisconnectMessage()
	{
		if (CanControlOrAI())
		{
			DisconnectPlayer();
		}
	}

	public void ApplyPowerUpUsage(PowerUpType type, object[] extraInfo = null)
	{
		for (int i = 0; i < PowerUpComponents.Length; i++)
		{
			PowerUpComponents[i].ApplyPowerUpUsage(type, extraInfo);
		}
	}

	public bool CanSendDataToServer()
	{
		// Data goes to the server only in networked games, and only for the local player or an AI.
		return (controlling && networkGame) || (networkGame && isAIPlayer);
	}

	public void ChangeIsAlive(bool val)
	{
		// The visual and UI updates fire only on an actual change. While dead, the local player's
		// random power-up button is disabled.
		if(alive != val)
		{
			alive = val;
			visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.alive, alive));

			if(controlling)
			{
				PowerupUIController.Instance.ActivateRandomPowerupButton(alive);
			}
		}
	}

	public bool GetIsAlive()
	{
		return alive;
	}
	/*####################*/
    /*#endregion FUNCTIONS*/
    /*##################*/
}
