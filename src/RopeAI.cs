/*
 * Steers a rope-swinging bot every frame. MyUpdate casts rays up and down from the player's feet
 * and turns the gap into a height ratio that sorts the player into ceil, safetyArea, ground or
 * space. It then runs stuck detection and either makes a timed decision or, while waiting for the
 * controlled player, keeps the rope button held. Decisions attach or release the rope through
 * RopeButtonDown and RopeButtonUp, which share one 0.1-second input throttle. Tuning comes from
 * the RopeAILevel passed to SetAIProperties.
 */
using UnityEngine;

public class RopeAI : AIBase
{
    private RopePlayer _owner;
    private float _currentDropRopeCheckAngle;
    private float _currentMovementWithoutRopeAngle;
    private float _currentMovementWithRopeAngle;
    private Vector2 _upHitPoint;
    private Vector2 _downHitPoint;
    [SerializeField] private ERopePlayerMovementArea _playerMovementArea;
    /// <summary>
    /// Length of the up and down rays. When nothing is hit, the point is placed this far from the
    /// feet, so each distance is at most 7.5 and ground-to-ceiling is at most 15.
    /// </summary>
    private float _rayLength = 7.5f;
    private float _decisionTime = 0;
    /// <summary>
    /// Seconds of near-zero velocity that CheckHaveAnObstacle tolerates before it releases the rope
    /// and jumps.
    /// </summary>
    private float _crashControlSecond = 1f;
    private float _crashControlTimer = 0f;
    private Vector2 _currentPosition;
    private Vector2 _lastPosition;
    private RopeAILevel _currentAILevel;
    private float _currentRopeDropMinAngle;
    private float _currentRopeDropMaxAngle;

    /// <summary>
    /// Horizontal speed that counts as max speed. Above it, the bot stops attaching the rope while
    /// rising and IsMovingOnMaxSpeed reports true.
    /// </summary>
    private float _optimumSpeed = 20f;

    /// <summary>
    /// While true, MyUpdate skips decisions and only keeps the rope button pressed.
    /// </summary>
    private bool isWaitForControlledPlayerModeOn = false;

    public float TestAngle = 0;

    /// <summary>
    /// Minimum seconds between two rope inputs. getInputTime counts up in MyUpdate and is zeroed
    /// whenever a rope input is sent.
    /// </summary>
    private const float getInputTimeConst = .1f;
    private float getInputTime = 0;

    private float _distanceGroundToCeil;
    private float _distancePlayerToGround;
    private float _distancePlayerToCeil;

    public RopeAI(RopePlayer player)
    {
        _owner = player;
        // -50 only needs to differ from the first requested level so that the first ChangeAILevel
        // call builds a behaviour.
        previousLevel = -50;
        // The handler stays attached until OnDestroy removes it.
        EventManager.OnControlledPlayerFinish += EventManager_OnControlledPlayerFinish;
    }

    public float GetDistanceGroundToCeil()
    {
        return _distanceGroundToCeil;
    }

    public float GetDistancePlayerToGround()
    {
        return _distancePlayerToGround;
    }

    public float GetDistancePlayerToCeil()
    {
        return _distancePlayerToCeil;
    }

    public float GetCurrentDropRopeCheckAngle()
    {
        return _currentDropRopeCheckAngle;
    }

    public float GetCurrentMovementWithoutRopeAngle()
    {
        return _currentMovementWithoutRopeAngle;
    }

    public float GetCurrentMovementWithRopeAngle()
    {
        return _currentMovementWithRopeAngle;
    }


    public override void OnDestroy()
    {
        EventManager.OnControlledPlayerFinish -= EventManager_OnControlledPlayerFinish;
    }

    private void EventManager_OnControlledPlayerFinish()
    {
        // Makes the same switch the tutorial behaviour makes when the controlled player finishes:
        // GodBot level with wait mode off.
        ChangeAILevel((int)BotLevel.GodBot);
        WaitForControlledPlayer(false);
    }

    public override void MyUpdate()
    {
        // The hit points must be refreshed before CalculateMovementArea, which reads them and also
        // updates the three cached distance fields.
        _upHitPoint = CalculateCeilingHitPoint();
        _downHitPoint = CalculateGroundHitPoint();

        SetPlayerMovementArea(CalculateMovementArea());
        CheckHaveAnObstacle();

        // This is counted after CheckHaveAnObstacle and before the decision, so the rope-input
        // throttle sees this frame's time.
        getInputTime += Time.deltaTime;
        if (!isWaitForControlledPlayerModeOn)
        { 
             MakeDesicion();
        }else
        {
            // Holds the rope. RopeButtonDown only sends when the button is up and the throttle
            // allows, so this does not re-press every frame.
            RopeButtonDown();
        }
        // currentBehaviour must be set through SetAIBehaviour before the first update.
        currentBehaviour.BehaviourUpdate();
        UsePowerUp();
    }

    private void UsePowerUp()
    {
        if(PowerUpCanBeUsed()) 
           _owner.PowerupButtonClicked(true);
    }

    private Vector2 CalculateCeilingHitPoint()
    {
        // The ray starts at the feet (centre minus half the collider height), the same point
        // GetPlayerY uses, so all distances share one origin.
        Vector3 rayPosition = (_owner.transform.position) - new Vector3(0, _owner.colliderHeight / 2, 0);
        RaycastHit2D upHitInfo = Physics2D.Raycast(rayPosition, Vector2.up, _rayLength, _owner.lm);

        Vector2 hitPoint = new Vector2(0, 0);
        if (upHitInfo.collider != null)
        {
            hitPoint = upHitInfo.point;
        }
        else
        {
            // With no ceiling in range, one is assumed at the ray's full length so the ratio stays
            // finite.
            hitPoint = GetPlayerPosition() + new Vector2(0, _rayLength);
        }

        return hitPoint;
    }

    private Vector2 CalculateGroundHitPoint()
    {
        Vector3 rayPosition = (_owner.transform.position) - new Vector3(0, _owner.colliderHeight / 2, 0);
        RaycastHit2D downHitInfo = Physics2D.Raycast(rayPosition, Vector2.down, _rayLength, _owner.lm);

        Vector2 hitPoint = new Vector2(0, 0);
        if (downHitInfo.collider != null)
        {
            hitPoint = downHitInfo.point;
        }
        else
        {
            hitPoint = GetPlayerPosition() - new Vector2(0, _rayLength); 

        }
        return hitPoint;
    }

    private ERopePlayerMovementArea CalculateMovementArea()
    {
        ERopePlayerMovementArea playerMovementArea = ERopePlayerMovementArea.ground;

        _distanceGroundToCeil = Mathf.Abs(_upHitPoint.y - _downHitPoint.y);
        float playerYPos = GetPlayerY();
        _distancePlayerToCeil = Mathf.Abs(_upHitPoint.y - playerYPos);
        _distancePlayerToGround = Mathf.Abs(playerYPos - _downHitPoint.y);

        // Example: ceiling at y 10, ground at y 0 and feet at y 7 give 0.7. With SafetyAreaRatio
        // 0.6 and GroundRatio 0.2 that is ceil, 0.4 would be safetyArea and 0.1 ground. The
        // distances are absolute, so the ratio is never negative. Space is left for ratios above
        // 1, or NaN from a zero gap, since every comparison then fails.
        float _currentRopeAreaRatio = _distancePlayerToGround / _distanceGroundToCeil;

        if ((_currentRopeAreaRatio <= 1) && (_currentRopeAreaRatio >= _currentAILevel.SafetyAreaRatio))
        {
            playerMovementArea = ERopePlayerMovementArea.ceil;
        }
        else if ((_currentRopeAreaRatio < _currentAILevel.SafetyAreaRatio) && (_currentRopeAreaRatio >= _currentAILevel.GroundRatio))
        {
            playerMovementArea = ERopePlayerMovementArea.safetyArea;
        }
        else if ((_currentRopeAreaRatio < _currentAILevel.GroundRatio) && (_currentRopeAreaRatio >= 0))
        {
            playerMovementArea = ERopePlayerMovementArea.ground;
        }
        else
        {
            playerMovementArea = ERopePlayerMovementArea.space;
        }

        return playerMovementArea;
    }

    /// <summary>
    /// Recomputes the same feet-height ratio as CalculateMovementArea from the current hit points,
    /// without updating the cached distances.
    /// </summary>
    private float GetPlayerPositionRatio()
    {
        float areaDistance = Mathf.Abs(_upHitPoint.y - _downHitPoint.y);
        float playerYPos = GetPlayerY();
        float playerRatio = Mathf.Abs(playerYPos - _downHitPoint.y) / areaDistance;
        return playerRatio;
    }

    private void MakeDesicion()
    {
        // DecisionFrequency is the number of seconds between decisions; the timer restarts after
        // each decision.
        if (_decisionTime > _currentAILevel.DecisionFrequency)
        {
            if (_owner.GetIsRopeAttached())
            {
                Vector2 anchorToPlayer = GetPlayerPosition() - new Vector2(_owner.swingAbility.CurrentAnchor.GetTransform().position.x, _owner.swingAbility.CurrentAnchor.GetTransform().position.y);
                
                // Angle from the anchor-to-player vector to straight up. A player level with the
                // anchor and to its right gives +90, one to its left gives -90, and one hanging
                // below gives about ±180.
                _currentDropRopeCheckAngle = Vector2.SignedAngle(anchorToPlayer, Vector2.up);

                CalculateRopeDropMaxAngMinAngles();

                // && binds tighter than ||. The rope is released when the swing angle is inside
                // the window and the ground is far enough below, or whenever CheckObstacle or the
                // overhang check ahead reports a hit, whatever the angle.
                if (_currentDropRopeCheckAngle > _currentRopeDropMinAngle && _currentDropRopeCheckAngle < _currentRopeDropMaxAngle && IsPlayerOnSafeRouteWhenFlying() || CheckObstacle() ||IsThereAnyObjectInFrontOfThePlayer())
                {
                    RopeButtonUp();
                }
                _currentMovementWithRopeAngle = Vector2.SignedAngle(_owner.ObjectRigidbody.velocity, Vector2.up);

            }
            else
            {
                // Heading of the velocity measured to straight up. Moving right gives 90,
                // descending to the right gives more than 90, falling straight down gives 180, and
                // leftward motion gives negative values.
                _currentMovementWithoutRopeAngle = Vector2.SignedAngle(_owner.ObjectRigidbody.velocity, Vector2.up);
                 if (_playerMovementArea == ERopePlayerMovementArea.ceil)
                {
                   // Near the ceiling with no rope attached, this only lets go of a button that is
                   // still held, because RopeButtonUp ignores a button that is already up.
                   RopeButtonUp();
                }else if (_playerMovementArea == ERopePlayerMovementArea.safetyArea)
                {
                    if(IsPlayerFallingNormalSpeed())
                    {
                        // A heading above 80 degrees means moving right almost level or descending
                        // to the right.
                        if (_currentMovementWithoutRopeAngle > 80f)
                        {
                            RopeButtonDown();
                        }
                        else if(_owner.ObjectRigidbody.velocity.x < 0.5f)
                        {
                            
                            // For slow or backward horizontal motion, the rope is attached only
                            // when the player is also sinking faster than 1 unit per second.
                            if(_owner.ObjectRigidbody.velocity.y < -1)
                            {
                                RopeButtonDown();
                            }
                        }


                    }
                    else 
                    {
                        
                        // When not in a calm fall, the rope is attached only when dropping steeply
                        // (above 150 degrees) with no overhang within 7 units ahead.
                        if (_currentMovementWithoutRopeAngle > 150f && !IsThereAnyObjectInFrontOfThePlayer())
                        {
                            RopeButtonDown();
                        }
                    }

                }
                else if (_playerMovementArea == ERopePlayerMovementArea.ground)
                {
                    // In the ground area the bot jumps when standing. In the air it attaches only
                    // while rising faster than 1 and moving right more slowly than _optimumSpeed.
                    if (_owner.OnGround)
                    {
                        _owner.JumpButtonClick(true);
                    }
                    else
                    {
                        if(_owner.ObjectRigidbody.velocity.y > 1)
                        {
                            if (_owner.ObjectRigidbody.velocity.x < _optimumSpeed)
                            {
                                RopeButtonDown();
                            }
                        }
                    }
                    


                }
            }
            _decisionTime = 0;
        }

        // This is added after the possible reset, so the next decision fires on the first later
        // frame where the accumulated time exceeds the frequency.
        _decisionTime += Time.deltaTime;

    }

    private void AngleStatusIsOK()
    {
        Vector3 velocityDirection = _owner.transform.position + (Vector3)_owner.ObjectRigidbody.velocity.normalized * 2;
        Vector3 mapProgressDirection = _owner.transform.position + new Vector3(4, -10);

        RaycastHit2D hit = Physics2D.Linecast(_owner.transform.position, mapProgressDirection, _owner.lm);

        if (hit.collider != null)
        {
            float normeDotDirection = Vector2.Dot(hit.normal, velocityDirection.normalized);
            TestAngle = (Mathf.Acos(normeDotDirection) * 180) / Mathf.PI;
            Debug.DrawRay(hit.point, hit.normal, Color.black, float.MaxValue);
        }
        Debug.DrawLine(_owner.transform.position, velocityDirection, Color.yellow, float.MaxValue);
        Debug.DrawLine(_owner.transform.position, mapProgressDirection, Color.red, float.MaxValue);
    }



    private bool IsPlayerOnSafeRouteWhenFalling()
    {
        bool result = false;
        // Because the 2-to-5 threshold grows with the same distance d (threshold = 2 + 3d/7), this
        // is true exactly when the ceiling is more than 3.5 units away.
        float safetyThreshold = GetOptimumFallingSafetyChecker();

        // The threshold is 2 to 5 units depending on ceiling distance.
        if (this._distancePlayerToCeil > safetyThreshold)
        {
            result = true;
        }

        return result;
    }

    private bool IsPlayerOnSafeRouteWhenFlying()
    {
        bool result = false;
        // The threshold is 2 + 0.15·d for a ground distance d up to 10, so the route counts as
        // safe once the ground is more than about 2.35 units below. For example, 5 units gives a
        // threshold of 2.75, which is safe.
        float safetyThreshold = GetOptimumFlyingSafetyChecker();

        if (this._distancePlayerToGround > safetyThreshold)
        {
            result = true;
        }

        return result;
    }

    private void CalculateRopeDropMaxAngMinAngles()
    {
        // The drop window is the 40 degrees just below DropRopeMaxAngle, exclusive at both ends. A
        // maximum of 60 accepts angles strictly between 20 and 60.
        float convertToScale = 40f;

        _currentRopeDropMaxAngle = _currentAILevel.DropRopeMaxAngle;
        _currentRopeDropMinAngle = _currentRopeDropMaxAngle - convertToScale;
    }

    private float GetOptimumDropRopeAngleAddVal()
    {
        // Maps a ground-to-ceiling distance of 0 to 15 onto 1 to 5, clamped; 7.5 gives 3.
        float angle = Mathf.Lerp(1, 5, _distanceGroundToCeil / 15);
        return angle;
    }

    private float GetOptimumFallingSafetyChecker()
    {
        float safetyChecker = Mathf.Lerp(2, 5, _distancePlayerToCeil / 7);

        return safetyChecker;
    }

    private float GetOptimumFlyingSafetyChecker()
    {
        float safetyChecker = Mathf.Lerp(2, 3.5f, _distancePlayerToGround / 10);

        return safetyChecker;
    }

    public override void ChangeMistakeFrequency(float value)
    {

    }

    private void SetPlayerMovementArea(ERopePlayerMovementArea playerArea)
    {
        if (_playerMovementArea != playerArea)
        {
            _playerMovementArea = playerArea;
        }
    }

    /// <summary>
    /// Velocity inside |x| &lt; 2 and |y| &lt; 1 accumulates time. After one second, a release and
    /// a jump are requested on every frame until the velocity leaves that box, which resets the
    /// timer. The release still goes through the input throttle; the jump does not.
    /// </summary>
    private void CheckHaveAnObstacle()
    {
        Vector2 velo = _owner.ObjectRigidbody.velocity;

        if (velo.x < 2f && velo.x > -2f && velo.y < 1 && velo.y > -1)
        {
            _crashControlTimer += Time.deltaTime;
            if (_crashControlTimer > _crashControlSecond)
            {
                RopeButtonUp();
                _owner.JumpButtonClick(true);
            }
        }
        else
        {
            _crashControlTimer = 0f;
        }
    }

    public override void ChangeAILevel(int level)
    {
        // A repeated level skips the rebuild, so callers such as the tutorial behaviour can
        // request GodBot every frame without rebuilding each time.
        if (level != previousLevel)
        {
            RopeBehaviourBuilder ropeBehaviorBuilder = new RopeBehaviourBuilder(_owner);
            ropeBehaviorBuilder.SetupBehaviour(level);
            previousLevel = level;
        }
    }

    private Vector2 GetPlayerPosition()
    {
        // Feet position: the transform's x, with y lowered by half the collider height.
        float pos = _owner.transform.position.y - (_owner.colliderHeight / 2);
        Vector2 playerPosition = new Vector2(_owner.transform.position.x, pos);
        return playerPosition;
    }
    private float GetPlayerY()
    {
        float pos = _owner.transform.position.y - (_owner.colliderHeight / 2);
        return pos;
    }
    private void RopeButtonUp()
    {
        // A release is sent only if the rope button is down and more than 0.1 s have passed since
        // the last rope input. Otherwise the request is dropped, not queued.
        if (_owner.swingAbility.isRopeButtonDown == true && getInputTime > getInputTimeConst)
        {
            _owner.ButtonClickUp(true);
            getInputTime = 0;
        }
    }

    private void RopeButtonDown()
    {
        // Mirror of RopeButtonUp for pressing. Because getInputTime is shared, a press and a
        // release never go out less than 0.1 s apart.
        if (_owner.swingAbility.isRopeButtonDown == false && getInputTime > getInputTimeConst)
        {
            _owner.ButtonClickDown(true);
            getInputTime = 0;
        }
    }

    public ERopePlayerMovementArea GetPlayerArea()
    {
        return _playerMovementArea;
    }

    private bool CheckObstacle()
    {
        bool result = false;
        // Looks 2 units ahead from the feet, both diagonally up-right and straight right; a hit on
        // either ray counts.
        Vector3 rayPosition = (_owner.transform.position) - new Vector3(0, _owner.colliderHeight / 2, 0);
        RaycastHit2D checkedHitObstacle1 = Physics2D.Raycast(rayPosition, Vector2.one, 2, _owner.lm);
        RaycastHit2D checkedHitObstacle2 = Physics2D.Raycast(rayPosition, Vector2.right, 2, _owner.lm);
        
        if(checkedHitObstacle1.collider != null || checkedHitObstacle2.collider != null)
        {
            result = true;
        }
        return result;
    }
    private bool IsFalling()
    {
        bool result = false;
        float minFallVelocityY = -3f;
        // Compares positions sampled on earlier calls, so the result lags one call, and the
        // samples only advance when this method runs. IsPlayerFallingNormalSpeed skips it while
        // the bot is at max speed. Vertical speed must also be below -3.
        if (_currentPosition.y < _lastPosition.y)
        {
            if(_owner.ObjectRigidbody.velocity.y < minFallVelocityY)
            {
                result = true;
            }
        }
        _lastPosition = _currentPosition;
        _currentPosition = GetPlayerPosition();
        return result;
    }
    private bool IsMovingOnMaxSpeed()
    {
        bool result = false;
        if (_owner.ObjectRigidbody.velocity.x > _optimumSpeed)
        {
            result = true;
        }
        return result;
    }

    private bool AmIFallingDown()
    {
        bool result = false;
        Vector3 rayPosition = (_owner.transform.position) - new Vector3(0, _owner.colliderHeight / 2, 0);
        RaycastHit2D checkedHitObstacle1 = Physics2D.Raycast(rayPosition, new Vector2(6, -2.2f), 2, _owner.lm);

        if (checkedHitObstacle1.collider != null)
        {
            result = true;
        }
        return result;
    }

    private bool IsThereAnyObjectInFrontOfThePlayer()
    {
        bool result = false;

        Vector3 rayPosition = (_owner.transform.position) - new Vector3(0, _owner.colliderHeight / 2, 0);
        RaycastHit2D normalObstacle = Physics2D.Raycast(rayPosition, Vector2.right, 7, _owner.lm);

        if (normalObstacle.collider != null)
        {
            // Only a surface whose normal points downward, such as the underside of an overhang
            // within 7 units to the right, counts. Upward-facing floors and vertical walls do not.
            if (normalObstacle.normal.y < 0) {
                result = true;
            }
        }
        return result;
    }

    private bool IsPlayerFallingNormalSpeed()
    {
        bool result = false;
        // All five checks must pass. Evaluation stops at the first false one, which also decides
        // whether IsFalling samples a new position.
        if(IsMovingOnMaxSpeed() == false && IsFalling() && IsPlayerOnSafeRouteWhenFalling() && !CheckObstacle() && !IsThereAnyObjectInFrontOfThePlayer())
        {
            result = true;
        }

        return result;
    }
    public override void SetAIBehaviour(AIBehaviour aIBehaviour)
    {
        currentBehaviour = aIBehaviour;
    }
    public override void SetAIProperties(object propertyContainer)
    {
        // The argument must be a RopeAILevel: any other type throws InvalidCastException, and null
        // fails on the SlowDownWeight read. MakeDesicion and CalculateMovementArea read this
        // level, so it must be set before MyUpdate.
        _currentAILevel = ((RopeAILevel)propertyContainer);
        SetSlowDownWeight(_currentAILevel.SlowDownWeight);
    }
    public override void WaitForControlledPlayer(bool val)
    {
        isWaitForControlledPlayerModeOn = val;
    }
    public override bool PowerUpCanBeUsed()
    {
        // A power-up is used only when the player is connected, not finished, holds one, and the
        // current behaviour allows it.
        return !_owner.isDisconnected && !_owner.isFinished && _owner.HasPowerup() && currentBehaviour.GetCanbePowerUpUse();
    }

}
