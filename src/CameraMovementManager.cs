/*
 * Moves the camera each LateUpdate to a fixed offset from a Rigidbody2D, plus a short-lived Punch
 * offset that the shake coroutine jitters. Finish events stop the follow. A controlled-player
 * finish, outside car games, freezes the camera in place, and a game finish tweens it near the
 * first two players' platforms. Awake stores itself as the static instance, so the last copy to
 * wake is the one held. Shake strength and length come from a force value remapped from the 12–20
 * range.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

public class CameraMovementManager : MonoBehaviour
{
    public Camera MainCamera;
    public Transform SecondCamera;

    [NonSerialized]
    public Vector3 PositionThreshold = new Vector3(3, 2f, -10);
    [NonSerialized]
    public Vector3 Punch = new Vector3(0, 0, 0);

    public Transform _transform;
    public Rigidbody2D follower;

    public bool _isFinished;

    public static CameraMovementManager instance;

    [NonSerialized]
    public float _speed;

    [NonSerialized]
    public float _relativeForceMax;
    [NonSerialized]
    public float _relativeForceMin;

    public float _shakeDuration;
    public float _shakeAmount;
    public float _decreaseFactor;

    private Transform _followerTransform;
    private bool _isCameraShaking;


    public virtual void Awake()
    {
        instance = this;
        MainCamera = Camera.main;
        _transform = GetComponent<Transform>();
        _followerTransform = follower.transform;
        _speed = 1f;
        _isFinished = false;
        _relativeForceMax = 20f;
        _relativeForceMin = 12f;

        EventManager.OnGameFinished += EventManager_OnGameFinished;
		// The same car-game test guards removal in OnDestroy, so subscribe and unsubscribe stay
		// paired only while gameType is unchanged.
		if (SocketTCP.Instance.gameType != GameType.Car) 
        {
            EventManager.OnControlledPlayerFinishForCamera += EventManager_OnControlledPlayerFinish;
        }
    }


    protected void EventManager_OnControlledPlayerFinish()
    {
        _isFinished = true;
    }

    void OnDestroy()
    {
        EventManager.OnGameFinished -= EventManager_OnGameFinished;
		if (SocketTCP.Instance.gameType != GameType.Car) 
        {
            EventManager.OnControlledPlayerFinishForCamera -= EventManager_OnControlledPlayerFinish;
        }
    }

    public void SetFollower(Rigidbody2D t)
    {
        follower = t;
    }

    public void LateUpdate()
    {
        if (!_isFinished)
        {
            float tp = _followerTransform.position.x + PositionThreshold.x + Punch.x;
            float tpY = (_followerTransform.position.y - _transform.position.y) * 0.1f * Time.deltaTime;
            // Position is read from follower.transform each frame, so a body set through
            // SetFollower takes effect on the next LateUpdate. PositionThreshold puts the camera 3
            // right, 2 up and at z -10, and Punch adds the shake.
            _transform.position = follower.transform.position + PositionThreshold + Punch;
        }
    }

    public virtual void SetCameraFinishPosition()
    {
        // Set before the tween starts so that LateUpdate stops overwriting the position while
        // DOMove runs.
        _isFinished = true;
        float height = 2f * MainCamera.orthographicSize;
        float width = height * MainCamera.aspect;

        Vector2 playerPlatformPosition = FunRaceGameController.Instance.LevelBuilder.GetPlayerPlatformPosition(1);
        Vector2 opponentPlatformPosition = FunRaceGameController.Instance.LevelBuilder.GetPlayerPlatformPosition(2);

        // Takes the x midpoint of platforms 1 and 2, then moves it left by a quarter of the view
        // width. For example, platforms at x 20 and 10 give 15, and a 17.78-wide view turns that
        // into about 10.56. The height is set three units above platform 2.
        float distanceMiddle = opponentPlatformPosition.x + ((playerPlatformPosition.x - opponentPlatformPosition.x) / 2);
        float heigh = opponentPlatformPosition.y + 3;

        Vector2 finalPosition = new Vector2(distanceMiddle - (width / 4), heigh);
        Vector3 finalCameraPosition = new Vector3(finalPosition.x, finalPosition.y, _transform.position.z);
        _transform.DOMove(finalCameraPosition, 0.5f).SetEase(Ease.InOutQuad);
    }


    public void Shake(float relativeForce)
    {
        // The flag blocks a second shake while one is running. The coroutine is started by its
        // name string, so renaming ShakeTheCamera leaves this call unable to find it.
        if (!_isCameraShaking)
            StartCoroutine("ShakeTheCamera", relativeForce);
    }


    IEnumerator PunchTheCamera(float relativeForce)
    {
        _isCameraShaking = true;

        // The target is -0.6 at force 20 and -0.5 at force 12. Punch.y drops 0.15 per frame until
        // it reaches the target, then climbs 0.15 per frame back to zero, and each phase is capped
        // at animationTime seconds.
        float punchPower = -GetValueInTheRange(relativeForce, 0.6f, 0.5f);
        float animationTime = GetValueInTheRange(relativeForce, 1.2f, 1f);

        for (float i = 0; i < animationTime; i += Time.deltaTime)
        {
            float increasingSpeed = 0.15f;
            float increasingSpeedMultiplier = 5f;
            if (Punch.y > punchPower)
            {
                Punch -= new Vector3(0, increasingSpeed, 0);
                increasingSpeed *= increasingSpeedMultiplier;
            }
            else
            {
                break;
            }
            yield return null;
        }
        for (float i = 0; i < animationTime; i += Time.deltaTime)
        {
            float decreasingSpeed = 0.15f;
            float decreasingSpeedMultiplier = 5f;
            if (Punch.y < 0)
            {
                Punch += new Vector3(0, decreasingSpeed, 0);
                decreasingSpeed *= decreasingSpeedMultiplier;
            }
            else
            {
                break;
            }
            yield return null;
        }

        Punch = new Vector3(0, 0, 0);
        _isCameraShaking = false;
    }

    IEnumerator ShakeTheCamera(float relativeForce)
    {
        _isCameraShaking = true;

        float animationTime = GetValueInTheRange(relativeForce, 1.2f, 1f);
        _shakeAmount = 0.1f;
        _shakeAmount = GetValueInTheRange(relativeForce, 0.15f, 0.05f);

        // The shake lasts a quarter of animationTime, from 0.25 s at force 12 to 0.3 s at force
        // 20. Each frame it uses a random offset of radius 0.05 to 0.15.
        for (float i = 0; i < animationTime / 4; i += Time.deltaTime)
        {
            Punch = UnityEngine.Random.insideUnitCircle * _shakeAmount;
            yield return null;
        }

        Punch = new Vector3(0, 0, 0);
        _isCameraShaking = false;
    }

    float GetValueInTheRange(float oldValue, float newMax, float newMin)
    {
        // Linear remap of [12, 20] onto [newMin, newMax] with no clamping. Force 16 into (1.2, 1)
        // gives 1.1, force 28 gives 1.4 and force 4 gives 0.8.
        float oldRange = (_relativeForceMax - _relativeForceMin);
        float newRange = (newMax - newMin);
        float newValue = (((oldValue - _relativeForceMin) * newRange) / oldRange) + newMin;
        return newValue;
    }

    public void SetSize(float size, float duration)
    {
        MainCamera.DOOrthoSize(size, duration);
    }

    private void EventManager_OnGameFinished()
    {
        SetCameraFinishPosition();
    }

}
