/*
 * A homing missile. SendMissile starts a coroutine that first aims the missile 30 units straight
 * up with its collider off and registers it with PowerUpEventManager for movement updates. After
 * 0.7 seconds the coroutine turns on the collider and guidance toward the target transform.
 * PowerUpItemUpdate steers and moves the missile and calls Explode near the target. Explode
 * unregisters it and, after the particle effect, hands it back to the owner's
 * VehicleMissilePowerUp pool.
 */
using System.Collections;
using UnityEngine;

using FunRaceSounds;
using Assets.BG_Library.BG.PUP.Scripts.Sound;
using Assets.BG_Library.BG.PUP.Scripts;
public class VehicleMissile : PowerUpItem
{
    public ParticleSystem ExplosionParticle;

    private Transform _targetTransform;
    private Transform _missileTransform;
    private float _missleSpeed;
    private Vector3 _targetPosition;
    private bool _isGuidenceOn;

    public override void Init()
    {
        _missileTransform = GetComponent<Transform>();
        var collider = GetComponent<BoxCollider2D>();
        collider.enabled = false;
        // Speed in units per second, since it is scaled by Time.deltaTime: 40 at 60 frames per
        // second moves about 0.67 units per frame.
        _missleSpeed = 40;
        _isGuidenceOn = false;
    }

	public override void SendMissile(Transform source, Transform target)
	{
        object[] parameters = new object[] { source, target };
        StartCoroutine("Execute", parameters);
    }

    private IEnumerator Execute(object[] parameters)
    {
        Transform source = (Transform)parameters[0];
        _targetTransform = (Transform)parameters[1];
        _targetPosition = _missileTransform.position + new Vector3(0, 30, 0);
        GetComponent<BoxCollider2D>().enabled = false;

        MoveMissile();
        yield return new WaitForSeconds(.7f);
        GetComponent<BoxCollider2D>().enabled = true;
        _isGuidenceOn = true;
        _targetPosition = _targetTransform.position;
    }

    private void MoveMissile()
    {
        PowerUpEventManager.Instance.AddMoveAblePowerUpItem(this);
    }

    public override void PowerUpItemUpdate()
    {
        Vector3 direction = _targetPosition - _missileTransform.position;
        Vector3 directionN = direction.normalized;

        _missileTransform.position += directionN * _missleSpeed * Time.deltaTime;

        // Looks from the target toward the missile, with world forward as the up axis. Zeroing the
        // x and y parts keeps only a turn about z for the 2D view, and Slerp at 8 times deltaTime
        // turns the missile gradually.
        Quaternion targetRotation = Quaternion.LookRotation(_missileTransform.position - _targetPosition, Vector3.forward);
        targetRotation.x = 0;
        targetRotation.y = 0;

        _missileTransform.rotation = Quaternion.Slerp(_missileTransform.rotation, targetRotation, Time.deltaTime * 8);

        // With guidance on, a missile more than 20 units away horizontally jumps to 15 units above
        // the target. The target transform is read even before guidance starts, so it must be set
        // before movement updates begin.
        if (Mathf.Abs(_targetTransform.position.x - _missileTransform.position.x) > 20 && _isGuidenceOn)
        {
            _missileTransform.position = _targetTransform.position + new Vector3(0, 15, 0);
        }
        if (_isGuidenceOn)
            _targetPosition = _targetTransform.position;

        float xDif = Mathf.Abs(_targetTransform.position.x - _missileTransform.position.x);
        float yDif = Mathf.Abs(_targetTransform.position.y - _missileTransform.position.y);

        // The hit test is a 0.5 box on each axis rather than a distance.
        if (xDif < 0.5f && yDif < 0.5f)
        {
            Explode(.2f);
        }
    }

    /// <summary>
    /// Returns a signed angle: vec1 rotated 90 degrees counterclockwise shows which side vec2 lies
    /// on. For example, (1,0) to (0,1) gives +90 and (1,0) to (0,-1) gives -90.
    /// </summary>
    private float AngleBetweenVector2(Vector3 vec1, Vector3 vec2)
    {
        Vector3 vec1Rotated90 = new Vector3(-vec1.y, vec1.x, 0);
        float sign = (Vector3.Dot(vec1Rotated90, vec2) < 0) ? -1.0f : 1.0f;
        return Vector3.Angle(vec1, vec2) * sign;
    }

    public void Explode(float animationTime)
    {
        if (gameObject.activeSelf)
        {
            StartCoroutine("PlayAnimAndExplode", animationTime);
            // Clearing the target and unregistering stop further PowerUpItemUpdate calls, which
            // would otherwise read the cleared target.
            _targetTransform = null;
            PowerUpEventManager.Instance.RemoveMoveAblePowerUpItem(this);
        }
    }

    public IEnumerator PlayAnimAndExplode(float animationTime)
    {
        gameObject.SetActive(true);

        ExplosionParticle.Play();

        yield return new WaitForSeconds(animationTime);
        gameObject.SetActive(false);
        _missileTransform.parent = null;
        OwnerPowerup.GetComponent<VehicleMissilePowerUp>().AddMissileToPool(gameObject);
    }
}
