/*
 * Drives a grappling rope for the player. While the rope button is held, each physics step casts a
 * probe line from the player's hand. The probe first grows diagonally upward, then bends down
 * toward horizontal, then shrinks, until it hits an attachable tile. On a hit, a DistanceJoint2D
 * is connected to a pooled Anchor at the hit point and shortened over later steps to lift and
 * swing the player. While attached, a raycast toward the last hit point detects tile edges the
 * rope wraps around and pushes extra bend anchors into _currentAnchorTransforms; AbilityUpdate
 * pops them as the player swings back and draws the bent rope from reused sprite segments.
 * AbilityStart must run before the other methods because it fetches the joint and renderers and
 * creates the lists and pools; CutTheRope and FinishGame release the joint and return the bend
 * anchors.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwingAbility : RopeAbility
{
    /// <summary>
    /// Gravity scale given to the player every time the rope attaches to a tile.
    /// </summary>
    public const float DEFAULT_GRAVITY_SCALE = 0.75f;
    /// <summary>
    /// Base horizontal push for ApplyForce; StartInitialSwing scales it to 450 and 225.
    /// </summary>
    private float initialForce = 150;
    public GameObject AnchorPrefab;
    private DistanceJoint2D _joint;
    private LineRenderer _lineRenderer;

    private Camera _camera;
    private LayerMask _ignoredLayer;

    /// <summary>
    /// Probe direction, not normalized, so reach is direction length times ropeLength: (1,1) with
    /// ropeLength 10 reaches about 14.1 units.
    /// </summary>
    private Vector3 _ropeDirection;

    /// <summary>
    /// Amount subtracted from the joint distance per step in the slow branch of
    /// DecreaseJointDistance; it starts at 0.01 and creeps up to about 0.03.
    /// </summary>
    private float _currentForce;
    private float _forceIncreasingStep;

    /// <summary>
    /// Probe length, changed by the player's stretching force per second and clamped to the range 0
    /// to 10 in AbilityFixedUpdate.
    /// </summary>
    float ropeLength;

    /// <summary>
    /// Makes the air-fall animation and push happen once per fall; it is cleared when the player is
    /// grounded, attached or holding the button.
    /// </summary>
    bool isInAirFallCase = false;
    /// <summary>
    /// Tip of the probe or the attach point; the effect pool is spawned here in AbilityStart, while
    /// it still holds its default value.
    /// </summary>
    private Vector3 endpoint;
    public SpriteRenderer ropeNew;
    /// <summary>
    /// Extra sprite segments for a wrapped rope, grown on demand by SetRope and only hidden
    /// afterwards so they can be reused.
    /// </summary>
    private List<SpriteRenderer> ropes;
    public float _swingAngle;
    /// <summary>
    /// Mask that skips the Player, Powerup and Ignored layers, used by both the probe linecast and
    /// the wrap raycast.
    /// </summary>
    private LayerMask ignorePlayer;

    RopeScanMode scanMode;

    public GameObject RopeEffect;
    private float airFallOnlyOneTimeForce = 50;
    /// <summary>
    /// Ring of particle systems; currentEffectPoolIndex cycles from 0 to 14 and wraps.
    /// </summary>
    private ParticleSystem[] ropeEffectPool;
    private const int NUMBER_OF_PARTICLES_IN_POOL = 15;
    private int currentEffectPoolIndex;
    /// <summary>
    /// Offset from the player where the idle anchor is parked while no rope is out.
    /// </summary>
    private Vector3 currentAnchorStartPoint;
    [HideInInspector]
    public bool lockPlayerInputs = false;
    /// <summary>
    /// Number of fixed steps the fast pull in DecreaseJointDistance lasts.
    /// </summary>
    private int frameCount = 30;
    /// <summary>
    /// Point the wrap raycast aims at; a hit anywhere else means a tile lies between the player and
    /// that point.
    /// </summary>
    private Vector2 _lastHittedPoint;

    List<Anchor> _anchorPool;
    Anchor _currentAnchor;

    [SerializeField]
    public List<Transform> _currentAnchorTransforms;
    /// <summary>
    /// Pooled anchor that follows the player's hand, so it can be the final point of the segmented
    /// rope drawing.
    /// </summary>
    Anchor _playerAnchor;

    public bool isGoUp;
    /// <summary>
    /// Units per second the joint shortens during the fast pull; set by GoUp and
    /// DecreaseJointDistance.
    /// </summary>
    private float jointPullForce = 5f;
    /// <summary>
    /// Degrees between the probe direction and right at attach time; the probe directions run from
    /// (1,1) to (1,0), so it lies between 0 and 45.
    /// </summary>
    private float ropeAngle;
    private bool isAppliedForce;

    public bool isRopeButtonDown;

    #region ROPE ANCHOR CONFIGS
    /// <summary>
    /// The setter ignores null and the current value; any other anchor immediately becomes the
    /// joint's connected body, even while the joint is disabled.
    /// </summary>
    public Anchor CurrentAnchor
    {
        get { return _currentAnchor; }
        set
        {
            if (value != _currentAnchor && value != null)
            {
                _currentAnchor = value;
                _joint.connectedBody = _currentAnchor.GetRigidbody();
            }
        }
    }
    #endregion

    public override void AbilityStart()
    {
        currentAnchorStartPoint = new Vector3(2,1,0);
        _ropeDirection = new Vector3(1,1,0);
        _camera = Camera.main;
        _anchorPool = new List<Anchor>();
        _currentAnchorTransforms = new List<Transform>();
        // The joint is fetched before CurrentAnchor is assigned, because the setter writes
        // _joint.connectedBody.
        _joint = GetComponent<DistanceJoint2D>();
        CurrentAnchor = GetAnchorFromPool();
        _ignoredLayer = ~(1 << LayerMask.NameToLayer("Player"));
        _lineRenderer = GetComponent<LineRenderer>();
        DeactiveJoints();
        _lineRenderer.enabled = false;
        ropeNew.enabled = false;
        // Zero width hides the rope sprite; the 1.32 height is used for every rope sprite.
        ropeNew.size = new Vector2(0, 1.32f);
        ignorePlayer = ~(1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Powerup") | 1 << LayerMask.NameToLayer("Ignored"));
        scanMode = RopeScanMode.SendingUp;

        ropes = new List<SpriteRenderer>();

        InitializeRopeEffectPool();

        // Started by name; the coroutine loops for the object's lifetime.
        StartCoroutine("CreateRopeEffect");
    }

    public override void AbilityUpdate()
    {
        // With two or more bends, the rope is drawn through every bend and ends at the player's
        // hand.
        if (isRopeButtonDown && _currentAnchorTransforms.Count >= 2)
        {
            // Hand point is half a unit right of the player and a third of the collider height
            // below its position.
            Vector3 playerDeltaPos = _player.objectTransform.position - new Vector3(-0.5f, _player.colliderHeight/3, 0);
            _lineRenderer.positionCount = (_currentAnchorTransforms.Count + 1);
            // The list is copied so that appending the player anchor leaves the bend list
            // untouched.
            List<Transform> allAnchors = new List<Transform>();
            for (int i = 0; i < _currentAnchorTransforms.Count; i++)
            {
                allAnchors.Add(_currentAnchorTransforms[i]);
            }
            if (_playerAnchor == null)
                _playerAnchor = GetAnchorFromPool();
            _playerAnchor.SetPosition(playerDeltaPos);
            allAnchors.Add(_playerAnchor.GetTransform());

            SetRope(allAnchors);

            Vector3 previousAnchorPos = _currentAnchorTransforms[_currentAnchorTransforms.Count - 2].position;
            Vector3 lastAnchorPos = _currentAnchorTransforms[_currentAnchorTransforms.Count - 1].position;

            // 2D cross product of (last bend minus previous bend) and (player minus previous
            // bend). Mathf.Sign gives 1 for zero, so only a negative value unwraps. Example:
            // previous (0,0), last (1,0), player (2,1) gives 1 and keeps the bend; player (2,-1)
            // gives -1 and releases it.
            float crossSign = Mathf.Sign((lastAnchorPos.x - previousAnchorPos.x) * (_playerAnchor.GetTransform().position.y - previousAnchorPos.y) - (lastAnchorPos.y - previousAnchorPos.y) * (_playerAnchor.GetTransform().position.x - previousAnchorPos.x));

            if (crossSign <= 0)
            {
                // The player has swung back across the line through the last two bends, so the
                // joint returns to the previous bend.
                CurrentAnchor = _currentAnchorTransforms[_currentAnchorTransforms.Count - 2].GetComponent<Anchor>();
                // Re-aims the wrap raycast at the restored bend.
                _lastHittedPoint = CurrentAnchor.GetTransform().position;

                var removedAnchorTransform = _currentAnchorTransforms[_currentAnchorTransforms.Count - 1];
                _currentAnchorTransforms.RemoveAt(_currentAnchorTransforms.Count - 1);
                AddAnchorToPool(removedAnchorTransform.GetComponent<Anchor>());
            }
        }
        else if (isRopeButtonDown && CurrentAnchor != null && _currentAnchorTransforms.Count < 2)
        {
            ClearExtraRopes();
            SetRope(_player.objectTransform.position - new Vector3(-0.5f, _player.colliderHeight / 3), CurrentAnchor.GetTransform().position);
        }


        // Airborne, unattached and not throwing: a one-time push of (1,0.5)*50 along with the
        // air-fall animation.
        if (!_player.NewGroundCheck() && !_player.GetIsRopeAttached() && !_player.swingAbility.isRopeButtonDown)
        {
            if (!isInAirFallCase)
            {
                _player.AnimController.ChangeAnimationState(SpineAnimationTypes.airFall);
                _player.ObjectRigidbody.AddForce(new Vector2(1f, 0.5f) * airFallOnlyOneTimeForce);
                isInAirFallCase = true;
            }

        }
        else
        {
            isInAirFallCase = false;
        }

        if (!isRopeButtonDown && !_player.GetIsRopeAttached() && CurrentAnchor != null)
        {
            // Keeps the unused anchor at the player's side, 2 right and 1 up.
            CurrentAnchor.GetTransform().position = _player.objectTransform.position + currentAnchorStartPoint;
        }
    }

    public override void AbilityFixedUpdate()
    {
        #region Keep Player on rope
 
        // While attached, the joint shortens each step and the swing is steered around the anchor.
        if (_player.GetIsRopeAttached())
        {
            DecreaseJointDistance();

            // Right of the anchor and barely moving right: a push left at half the rope force
            // swings the player back underneath.
            if (_player.objectTransform.position.x > CurrentAnchor.GetTransform().position.x && _player.GetVelocity().x < 0.3f)
            {
                _player.ObjectRigidbody.AddForce(Vector2.right * -(_player.GetRopeForce() / 2));
            }

            // Left of the anchor and moving right: pushes forward and up at full rope force, but
            // only below the maximum air speed.
            if (_player.objectTransform.position.x < CurrentAnchor.GetTransform().position.x && _player.GetVelocity().x > 0.3f)
            {
                if (_player.GetVelocity().x < _player.GetMaxSpeedOnAir())
                    _player.ObjectRigidbody.AddForce(new Vector2(1, 0.5f) * _player.GetRopeForce());
            }
        }
        #endregion

        #region Rope hit check & Details
        // Probe phase while the button is held and no tile has been caught yet.
        if (isRopeButtonDown && !_player.GetIsRopeAttached() && _player.GetIsAlive())
        {
            _player.AnimController.ChangeAnimationState(SpineAnimationTypes.swing);
            // The probe starts half the collider height down, while the drawing starts a third of
            // the height down.
            Vector3 originOffset = new Vector3(-0.5f, _player.colliderHeight / 2, 0);
            Vector3 playerDeltaPos = _player.objectTransform.position - originOffset;

            if (scanMode == RopeScanMode.Pulling)
            {
                ropeLength -= _player.GetRopeSctrechingForce() * Time.fixedDeltaTime;
            }
            else
            {
                ropeLength += _player.GetRopeSctrechingForce() * Time.fixedDeltaTime;
            }

            // At length 10, SendingUp turns into GoingDown and the length is held there. At 0, the
            // cycle restarts diagonally.
            if (ropeLength >= 10)
            {
                if(scanMode == RopeScanMode.SendingUp)
                    scanMode = RopeScanMode.GoingDown;
                ropeLength = 10;
            }
            else if (ropeLength <= 0)
            {
                scanMode = RopeScanMode.SendingUp;
                _ropeDirection = new Vector3(1,1);
                ropeLength = 0;
            }

            // The direction's y drops by 1 per second, sweeping from (1,1) toward (1,0). Once y
            // reaches 0 the probe goes flat and Pulling shrinks it back to 0. Example: with a 0.02
            // step, the sweep takes 50 steps.
            if (scanMode == RopeScanMode.GoingDown)
            {
                _ropeDirection = _ropeDirection - new Vector3(0, 1, 0) * Time.fixedDeltaTime;
                if (_ropeDirection.y <= 0)
                {
                    _ropeDirection = new Vector3(1,0);
                    scanMode = RopeScanMode.Pulling;
                    
                }
            }

            _lineRenderer.enabled = true;
            ropeNew.enabled = true;

            // Linecast from the hand to the probe tip; only colliders with a Tile component are
            // handled.
            var hit = Physics2D.Linecast(playerDeltaPos, playerDeltaPos + _ropeDirection * ropeLength, ignorePlayer);

            if (hit.collider)
            {
                var tile = hit.collider.GetComponent<Tile>();
                if (tile != null)
                {
                    if (tile.IsAttachAble(hit.point,_player.playerID))
                    {
                        _player.SetJumpHelp(true);
                        // 45 for a probe caught while going up, smaller after bending down, and 0
                        // when flat.
                        ropeAngle = Vector2.Angle(_ropeDirection, Vector2.right);
                        if (CurrentAnchor == null)
                            CurrentAnchor = GetAnchorFromPool();

                        CurrentAnchor.SetPosition(hit.point);
                        CurrentAnchor.GetTransform().rotation = Quaternion.identity;

                        // Records the first bend unless a bend already sits at this point or
                        // within 0.2 in y.
                        if (CanAnchorPointBeAdded(hit.point))
                        {
                            _currentAnchorTransforms.Add(CurrentAnchor.GetTransform());
                        }

                        // Deferred to the end of the frame: it plays the final effect and, if the
                        // rope is still attached, shrinks the collider and pushes the player.
                        StartCoroutine("StartJoint");

                        EnableJoints(CurrentAnchor.GetRigidbody());

                        //Start Joint distance //Player can go up //first swing
                        if(tile.TileLevel != ETileLevel.low)
                            GoUp(hit.point);
                        _player.SetIsRopeAttached(true);

                        Vector3 position = new Vector3(hit.point.x, hit.point.y, -1);
                        _player.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.ceilDust, position));

                        _player.AnimController.ChangeAnimationState(SpineAnimationTypes.swing);

                        endpoint = hit.point;
                        _lastHittedPoint = hit.point;
                        // Resets the fast-pull length and the slow shortening rate for the new
                        // swing.
                        frameCount = 30;
                        _currentForce = 0.01f;
                        _player.SetGravityScale(DEFAULT_GRAVITY_SCALE);
                    }
                    else
                    {
                        if (CurrentAnchor == null)
                            CurrentAnchor = GetAnchorFromPool();

                        float height = tile.GetCornerPoint(ECorner.lowerLeft).y;

                        float distance = Vector3.Distance(playerDeltaPos, new Vector3(hit.point.x, height, 0));
                        float difference = distance - ropeLength;
                        // This leaves distance equal to ropeLength minus 1. Example: distance 7
                        // and ropeLength 5 give a difference of 2, so distance becomes 7 - 3 = 4.
                        distance -= (difference +1);

                        scanMode = RopeScanMode.GoingDown;

                        CurrentAnchor.SetPosition(hit.point);
                        CurrentAnchor.GetTransform().rotation = Quaternion.identity;
                        endpoint = playerDeltaPos + _ropeDirection * distance;
                    }
                }
            }
            else
            {
                if (CurrentAnchor == null)
                    CurrentAnchor = GetAnchorFromPool();

                // No hit: the anchor rides the probe tip so the rope sprite and effects follow it.
                CurrentAnchor.SetPosition(playerDeltaPos + _ropeDirection * ropeLength);
                CurrentAnchor.GetTransform().rotation = Quaternion.identity;
                endpoint = playerDeltaPos + _ropeDirection * ropeLength;
            }
        }
        #endregion

        #region Check ropes Bounce ||||Multi Anchor Sistem||||
        // Wrap check: a raycast from the player toward the last hit point finds a tile edge the
        // rope now bends around.
        if (_player.GetIsRopeAttached())
        {
            Vector3 origin = _player.objectTransform.position - new Vector3(0, _player.colliderHeight/3, 0);
            RaycastHit2D hit = Physics2D.Raycast(origin, new Vector3(_lastHittedPoint.x, _lastHittedPoint.y, 0) - origin, 1000, ignorePlayer);
            if (hit.collider && hit.point != _lastHittedPoint)
            {
                Tile tile = hit.collider.gameObject.GetComponent<Tile>();
                if (tile != null)
                {
                    // The bend goes to a point the tile supplies for this hit, while the duplicate
                    // check below uses the raw hit point.
                    Vector3 newAnchorPoint = tile.GetNewAnchorPoint(hit.point);

                    if (CanAnchorPointBeAdded(hit.point))
                    {
                        Anchor newAnchor = GetAnchorFromPool();
                        newAnchor.GetTransform().position = newAnchorPoint;

                        _currentAnchorTransforms.Add(newAnchor.GetTransform());

                        // The setter reconnects the joint, so the swing now pivots around the new
                        // bend.
                        CurrentAnchor = newAnchor;

                        _lastHittedPoint = hit.point;
                    }
                }
            }
        }
        #endregion


    }

    /// <summary>
    /// Draws one segment per consecutive pair of points. Pooled sprites cover the pairs up to the
    /// last bend, and ropeNew covers the last bend to the player. Example: 3 bends plus the player
    /// gives 4 points; the pool grows to 3 sprites, 2 are drawn, and ropeNew draws the player end.
    /// </summary>
    void SetRope(List<Transform> points)
    {
        ClearExtraRopes();
        for (int i = points.Count - 2, j = ropes.Count; j <= i; j++)
        {
            var ropeObject = Instantiate(ropeNew.gameObject);
            ropes.Add(ropeObject.GetComponent<SpriteRenderer>());
        }


        for (int i = 0; i < points.Count - 2; i++)
        {
            ropes[i].transform.position = points[i].position;
            // Sprite width is the world length times 5; the height stays at 1.32.
            ropes[i].size = new Vector2((points[i+1].position - points[i].position).magnitude * 5, 1.32f);
            float angle = GetAngle(Vector2.right, (points[i + 1].position - points[i].position));
            ropes[i].transform.eulerAngles = new Vector3(0, 0, angle);
            ropes[i].enabled = true;
        }

        // The final pair is reversed so ropeNew starts at the player's hand.
        SetRope(points[points.Count - 1].position, points[points.Count - 2].position);
    }

    void SetRope(Vector2 startPoint, Vector2 endPoint)
    {
        ropeNew.enabled = true;
        ropeNew.transform.position = startPoint;
        // The extra 1 of width makes the main segment slightly longer than the gap.
        ropeNew.size = new Vector2((endPoint - startPoint).magnitude  * 5 + 1, 1.32f);
        float angle = GetAngle(Vector2.right, (endPoint - startPoint));
        ropeNew.transform.eulerAngles = new Vector3(0, 0, angle);
    }

    /// <summary>
    /// Signed angle from v1 to v2: Vector2.Angle gives 0 to 180 and the cross product supplies the
    /// sign, with zero counted as positive.
    /// </summary>
    float GetAngle(Vector2 v1, Vector2 v2)
    {
        float sign = Mathf.Sign(v1.x * v2.y - v1.y * v2.x);
        return Vector2.Angle(v1, v2) * sign;
    }

    void ClearExtraRopes()
    {
        // Only hides the segments; they are kept for reuse by SetRope.
        for (int i = 0; i < ropes.Count; i++)
        {
            ropes[i].enabled = false;
        }
    }


    IEnumerator StartJoint()
    {
        yield return new WaitForEndOfFrame();
        // Plays the final effect one direction step behind the anchor.
        PlayRopeEffect(true);
        
        if(_player.GetIsRopeAttached())
        {
            _player.DecreaseColliderSize(1);
            ApplyForce();
        }

    }

    /// <summary>
    /// Decides whether the joint is pulled in quickly right after attaching, and how hard. Grounded
    /// gives 30 steps at 8. Airborne with the anchor more than 2 above gives 5, 4 or 3 for ground
    /// distance bands [0,1), [1,2) and [2,3), with 30 steps if the gap exceeds 3 and 10 otherwise.
    /// Anything else gets no fast pull.
    /// </summary>
    void GoUp(Vector2 anchorPoint)
    {

        float offset = anchorPoint.y - _player.objectTransform.position.y;
        isGoUp = false;
        float playerDistanceFromGround = 0;
        if (_player.NewGroundCheck())
        {
            isGoUp = true;
            frameCount = 30;
            jointPullForce = 8f;
        }
        else if (offset > 2)
        {
            playerDistanceFromGround = _player.GetDistanceFromGround();
            float velocityX = _player.GetVelocity().x;

            if (playerDistanceFromGround > 0 && playerDistanceFromGround < 1)
            {
                isGoUp = true;
                if (offset > 3)
                {
                    frameCount = 30;
                }
                else
                {
                    frameCount = 10;
                }
                jointPullForce = 5;
            }
            else if (playerDistanceFromGround >= 1 && playerDistanceFromGround < 2)
            {
                isGoUp = true;
                if (offset > 3)
                {
                    frameCount = 30;
                }
                else
                {
                    frameCount = 10;
                }
                jointPullForce = 4;
            }
            else if (playerDistanceFromGround >= 2 && playerDistanceFromGround < 3)
            {
                isGoUp = true;
                if (offset > 3)
                {
                    frameCount = 30;
                }
                else
                {
                    frameCount = 10;
                }
                jointPullForce = 3;
            }
        }

        if (isGoUp == true)
        {
            // Fast runs near the ground override the pull with half the horizontal speed: speed 14
            // gives 7. When grounded, the ground distance stays 0, so this case applies too.
            if (playerDistanceFromGround <= 2 && _player.GetVelocity().x > 10)
            {
                jointPullForce = 5 * _player.GetVelocity().x / 10;
            }
            else if (ropeAngle > 0)
            {
                // Scaled against the rope angle in degrees: 45 keeps the pull, 22.5 doubles it. A
                // horizontal rope (zero angle) keeps the pull as it is.
                jointPullForce = 45 * jointPullForce / ropeAngle;
            }
        }
    }

    public Vector3 GetClickedPosition()
    {
        // Converts the mouse from screen to world and flattens z onto the play plane.
        Vector3 clickedPosition = _camera.ScreenToWorldPoint(Input.mousePosition);
        clickedPosition.z = 0;
        return clickedPosition;
    }

    public void EnableJoints(Rigidbody2D anchorRigidbody)
    {
        if (_joint == null)
        {
            _joint = gameObject.GetComponent<DistanceJoint2D>();
        }
        // The joint is attached at the player's own origin.
        _joint.enabled = true;
        _joint.anchor = Vector2.zero;
        _joint.connectedBody = anchorRigidbody;
    }

    public void DeactiveJoints()
    {
        _joint.enabled = false;
    }

    public void ApplyForce()
    {
        // At or above maximum air speed, only a quarter push (37.5) goes right; otherwise the full
        // 150 pushes toward the anchor's side.
        if (_player.GetVelocity().x >= _player.GetMaxSpeedOnAir())
        {
            _player.ObjectRigidbody.AddForce(Vector2.right * initialForce/4);
            return;
        }

        if (CurrentAnchor.GetTransform().position.x >= transform.position.x)
        {
            _player.ObjectRigidbody.AddForce(Vector2.right * initialForce);
        }
        else
        {
            _player.ObjectRigidbody.AddForce(Vector2.right * (-initialForce));
        }
        isAppliedForce = true;
    }

    /// <summary>
    /// Inputs stay locked until StartInitialSwing finishes.
    /// </summary>
    public void InitialSwingSequence()
    {
        lockPlayerInputs = true;
        StartCoroutine("StartInitialSwing");
    }


    /// <summary>
    /// Scripted swing with rope force 6. It launches diagonally with 450, throws the rope after
    /// 0.25 seconds, releases it 1.25 seconds later, restores the rope force, pushes right with 225
    /// and unlocks inputs. The timers count Time.deltaTime once per frame.
    /// </summary>
    IEnumerator StartInitialSwing()
    {
        var tempRopeForce = _player.GetRopeForce();
        _player.SetRopeForce(6);
        _player.ObjectRigidbody.AddForce(new Vector2(1 ,1) * initialForce * 3);

        float waitTime = 0.25f;
        float currentTime = 0;
        while (currentTime < waitTime)
        {
            currentTime += Time.deltaTime;
            yield return null;
        }
        _player.SendThrowMessage();
        _ropeDirection = new Vector3(1, 1);
        scanMode = RopeScanMode.SendingUp;
        ropeLength = 1;
        isRopeButtonDown = true;

        waitTime = 1.25f;
        currentTime = 0;
        while (currentTime < waitTime)
        {
            currentTime += Time.deltaTime;
            yield return null;
        }
        _player.SendReleaseMessage();
        CutTheRope();
        _player.SetRopeForce(tempRopeForce);
        _player.ObjectRigidbody.AddForce(new Vector2(1, 0) * initialForce * 1.5f);

        lockPlayerInputs = false;
    }

    /// <summary>
    /// Two modes. The fast pull shortens the joint by jointPullForce per second for frameCount
    /// steps; example: 5 per second at a 0.02 step removes 0.1 per step, or 3 units over 30 steps.
    /// The slow mode, used while the distance exceeds 0.15, removes _currentForce per step, growing
    /// by 0.0002 from 0.01 toward 0.03 over about 100 steps. Touching or nearly touching the ground
    /// restarts the fast pull.
    /// </summary>
    private void DecreaseJointDistance()
    {
        if (isGoUp == true)
        {
            frameCount--;
            if (frameCount <= 0)
            {
                isGoUp = false;
            }

            _joint.distance = _joint.distance - jointPullForce * Time.fixedDeltaTime;
        }
        else if (_joint.distance > 0.15f)
        {
            if (_player.NewGroundCheck())
            {
                // The grounded case keeps the last jointPullForce and pulls for 15 steps.
                isGoUp = true;
                frameCount = 15;
                _currentForce = 0.01f;
            }
            else
            {
                float playerDistanceFromGround = _player.GetDistanceFromGround();
                // Within 0.2 of the ground: a gentle 10-step pull at 1.5 lifts the player clear.
                if( playerDistanceFromGround <= 0.2f)
                {
                    isGoUp = true;
                    frameCount = 10;
                    jointPullForce = 1.5f;
                }

            }
            _joint.distance = _joint.distance - _currentForce;
            if (_currentForce < 0.03f)
            {
                _currentForce += 0.0002f;
            }
        }
    }

    #region EVENT METHODS

    public override void UpButtonMouseDown()
    {
        // Ignored while the scripted initial swing runs.
        if (lockPlayerInputs)
            return;

        SendRopeButtonDown();
    }

    public override void UpButtonMouseUp()
    {
        if (lockPlayerInputs)
            return;

        SendRopeButtonUp();
    }

    public void SendRopeButtonDown()
    {
        _player.SendThrowMessage();

        // Restarts the probe diagonally at length 1; AbilityFixedUpdate extends it from here.
        _ropeDirection = new Vector3(1, 1);
        scanMode = RopeScanMode.SendingUp;
        ropeLength = 1;
        isRopeButtonDown = true;

    }

    public void SendRopeButtonUp()
    {
        _player.SendReleaseMessage();
        CutTheRope();

    }
    #endregion

    /// <summary>
    /// Releases the rope at game end, following the same steps as CutTheRope.
    /// </summary>
    public override void FinishGame()
    {
        isRopeButtonDown = false;
        if (_player.GetIsRopeAttached())
        {
            _player.SetDefaultColliderSize(1);
            DeactiveJoints();

        }

        _lineRenderer.enabled = false;
        _player.SetIsRopeAttached(false);

        ropeNew.enabled = false;
        ropeNew.size = new Vector2(0, 1.32f);
        ClearExtraRopes();
        CleanAnchorPoints();
    }

    private void GenerateAnchor()
    {
        GameObject spawnedGameObj = Instantiate(AnchorPrefab);
        Anchor newAnchor = spawnedGameObj.GetComponent<Anchor>();
        newAnchor.Init();
        _anchorPool.Add(newAnchor);
    }

    /// <summary>
    /// Takes the most recently returned anchor, creating one first if the pool is empty, and
    /// activates it.
    /// </summary>
    Anchor GetAnchorFromPool()
    {
        if (_anchorPool.Count == 0)
        {
            GenerateAnchor();
        }

        Anchor anchor = _anchorPool[_anchorPool.Count - 1];
        _anchorPool.Remove(anchor);
        anchor.gameObject.SetActive(true);
        return anchor;
    }

    void AddAnchorToPool(Anchor anchor)
    {
        if (anchor != null)
        {
            // Deactivated anchors wait in the pool until GetAnchorFromPool reactivates them.
            anchor.gameObject.SetActive(false);
            _anchorPool.Add(anchor);
        }
    }

    /// <summary>
    /// Returns every bend anchor to the pool except the one the joint uses, then empties the list.
    /// </summary>
    void CleanAnchorPoints()
    {
        _currentAnchorTransforms.Remove(CurrentAnchor.GetTransform()); //this is the supporting connection, remove from colleration, but don't reset

        foreach (Transform anchorTransform in _currentAnchorTransforms) //the remaining are just anchors to clean
        {
            if (anchorTransform.gameObject.GetComponent<Anchor>())
            {
                AddAnchorToPool(anchorTransform.gameObject.GetComponent<Anchor>());
            }
        }

        _currentAnchorTransforms.Clear(); //finish by clearing the collection
    }

    public void CutTheRope()
    {
        // Stops a pending StartJoint so no push follows a release in the same frame.
        StopCoroutine("StartJoint");
        isRopeButtonDown = false;
        if (_player.GetIsRopeAttached())
        {
            _player.SetDefaultColliderSize(1);
            DeactiveJoints();

        }

        _lineRenderer.enabled = false;
        _player.SetIsRopeAttached(false);

        CleanAnchorPoints();

        ropeNew.enabled = false;
        ropeNew.size = new Vector2(0, 1.32f);
        ClearExtraRopes();
    }


    /// <summary>
    /// Rejects a point if a bend sits exactly there with z 0, or if any bend is within 0.2 of it in
    /// y. Example: a bend at y 3.0 rejects 3.15 and accepts 3.25.
    /// </summary>
    private bool CanAnchorPointBeAdded(Vector3 anchorPoint)
    {
        bool answer = false;
        Transform t = _currentAnchorTransforms.Find(x => x.transform.position == new Vector3(anchorPoint.x, anchorPoint.y, 0));
        if (t == null)
        {
            if (!ContainsPoint(_currentAnchorTransforms, anchorPoint))
            {
                answer = true;
            }
        }

        return answer;
    }

    /// <summary>
    /// Compares y only, strictly inside the 0.2 band; x is not considered.
    /// </summary>
    private bool ContainsPoint(List<Transform> currentAnchorTransforms, Vector3 anchorPoint)
    {
        bool answer = false;
        float offset = 0.2f;
        for (int i = 0; i < _currentAnchorTransforms.Count; i++)
        {
            if ((anchorPoint.y) > (_currentAnchorTransforms[i].position.y - offset))
            {
                if ((anchorPoint.y) < (_currentAnchorTransforms[i].position.y + offset))
                {
                    answer = true;
                }
            }
        }

        return answer;
    }

    void InitializeRopeEffectPool()
    {
        ropeEffectPool = new ParticleSystem[NUMBER_OF_PARTICLES_IN_POOL];
        for (int i = 0; i < ropeEffectPool.Length; i++)
        {
            // Fifteen effects are created up front and later moved, reparented and replayed by
            // PlayRopeEffect.
            ropeEffectPool[i] = Instantiate(RopeEffect, endpoint, new Quaternion()).GetComponent<ParticleSystem>();
        }
    }

    IEnumerator CreateRopeEffect()
    {
        while(true)
        {
            // Trails only an extending probe: SendingUp mode, joint off and rope visible.
            bool effectEnabled = scanMode == RopeScanMode.SendingUp && _joint.enabled == false && ropeNew.enabled == true;
            if(effectEnabled)
            {
                PlayRopeEffect(false);
            }
            // Fires about every 0.0175 seconds, and at most once per frame.
            yield return new WaitForSeconds(0.0175f);
        }
    }

    void PlayRopeEffect(bool last)
    {
        // Restarts the oldest effect in the ring so at most 15 play at once.
        ropeEffectPool[currentEffectPoolIndex].Stop();

        if (last)
        {
            ropeEffectPool[currentEffectPoolIndex].transform.position = CurrentAnchor.GetPosition() - _ropeDirection * 1f;
        }
        else
        {
            ropeEffectPool[currentEffectPoolIndex].transform.position = CurrentAnchor.GetPosition();
        }
        // Parented to the rope sprite so the effect moves with it.
        ropeEffectPool[currentEffectPoolIndex].transform.SetParent(ropeNew.transform);
        ropeEffectPool[currentEffectPoolIndex].Play();
        currentEffectPoolIndex++;
        if(currentEffectPoolIndex == ropeEffectPool.Length)
        {
            currentEffectPoolIndex = 0;
        }
    }

    /// <summary>
    /// Probe phases: SendingUp grows along the diagonal, GoingDown bends the direction down at full
    /// length, and Pulling shrinks the flat probe back to zero.
    /// </summary>
    enum RopeScanMode
    {
        SendingUp,
        GoingDown,
        Pulling
    }
}
