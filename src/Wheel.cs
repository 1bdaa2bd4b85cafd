/*
 * A physics-driven vehicle wheel. Init must run first, since it caches the rigidbody, transform,
 * collider, radius and sizes, and records the wheel's offset from the vehicle body. CheckGround
 * casts down to decide grounding. SetPosition places the wheel around a teleport center. Two pairs
 * of coroutines resize it: Minimize/Maksimize for shrinking and IncreaseSize/DecreaseSize for
 * growing. Collisions play the ground sound and landing visuals through the owner's visual
 * component controller, and triggers with unbalancer items call the owner's OnEnterUnBalancer.
 */
using System;
using System.Collections;
using FunRaceSounds;
using UnityEngine;

public class Wheel : MonoBehaviour
{
	public LayerMask AllowedLayer;

	public float RayLength;

	public Transform ParticlePlayingTransform;

	public SpriteRenderer WheelSprite;

	public bool isFrontWheel;

	private VehiclePlayer _owner;

	/// <summary>
	/// Absolute x and y offset between the wheel and the vehicle body, set in Init; SetPosition
	/// supplies the sign for each wheel.
	/// </summary>
	private Vector2 _distanceFromCenter;

	[SerializeField]
	private bool _isGrounded;

	private Rigidbody2D _rigidBody2D;

	private Transform objectTransform;

	private CircleCollider2D _circleCollider2D;

	private float _radius;

	private Vector3 _currentHitPoint;

	private float defaultWheelSize;

	/// <summary>
	/// Scale x captured in Init; the rest size IncreaseWheelRadius grows from and
	/// DecreaseWheelRadius returns to.
	/// </summary>
	private float _size;

	/// <summary>
	/// Init replaces this with half the starting x scale. Minimizer shrinks to it, and both
	/// Minimizer and Maksimizer derive their step from it.
	/// </summary>
	private float _minimizedScale = 0.8f;

	public VehiclePlayer Owner
	{
		get
		{
			return _owner;
		}
		set
		{
			_owner = value;
		}
	}

	public bool IsGrounded
	{
		get
		{
			return _isGrounded;
		}
		set
		{
			if (value != _isGrounded)
			{
				_isGrounded = value;
			}
		}
	}

	public Vector2 DistanceFromCenter
	{
		get
		{
			return _distanceFromCenter;
		}
		set
		{
			_distanceFromCenter = value;
		}
	}

	/// <summary>
	/// RayLength ends up as the collider's unscaled radius, overriding any value set in the
	/// Inspector.
	/// </summary>
	public void Init(VehiclePlayer player)
	{
		_rigidBody2D = GetComponent<Rigidbody2D>();
		objectTransform = GetComponent<Transform>();
		_circleCollider2D = GetComponent<CircleCollider2D>();
		_radius = _circleCollider2D.radius;
		_size = objectTransform.localScale.x;
		Owner = player;
		defaultWheelSize = base.transform.localScale.x;
		_minimizedScale = defaultWheelSize / 2f;
		SetDistanceFromCenter(player);
		RayLength = _circleCollider2D.radius;
	}

	private void SetDistanceFromCenter(VehiclePlayer player)
	{
		// Local positions are compared directly, so the offset is only meaningful when the wheel
		// and the body share a parent.
		Vector3 localPosition = player.objectTransform.localPosition;
		DistanceFromCenter = new Vector2(Mathf.Abs(localPosition.x - objectTransform.localPosition.x), Mathf.Abs(localPosition.y - objectTransform.localPosition.y));
	}

	/// <summary>
	/// Places the wheel below the given center at the stored offset, forward (+x) for the front
	/// wheel and back (-x) for the rear, then rotates that point about the center by angle.
	/// Example: offset (1, 0.5) and center (10, 2) put the front wheel at (11, 1.5) and the rear at
	/// (9, 1.5) before rotation.
	/// </summary>
	public void SetPosition(Vector3 suitableTeleportPosition, float angle)
	{
		if (isFrontWheel)
		{
			Vector2 pointToBeRotated = suitableTeleportPosition + new Vector3(DistanceFromCenter.x, 0f - DistanceFromCenter.y);
			objectTransform.position = MathUtil.RotatePointAroundAPoint(pointToBeRotated, suitableTeleportPosition, angle);
		}
		else
		{
			Vector2 pointToBeRotated2 = suitableTeleportPosition + new Vector3(0f - DistanceFromCenter.x, 0f - DistanceFromCenter.y);
			objectTransform.position = MathUtil.RotatePointAroundAPoint(pointToBeRotated2, suitableTeleportPosition, angle);
		}
	}

	public Rigidbody2D GetRigidbody2D()
	{
		return _rigidBody2D;
	}

	public Transform GetTransform()
	{
		return objectTransform;
	}

	public CircleCollider2D GetCircleCollider2D()
	{
		return _circleCollider2D;
	}

	public float GetRadius()
	{
		return _radius;
	}

	/// <summary>
	/// Half the larger local scale axis, not the collider radius; a scale of (1.2, 1, 1) gives 0.6.
	/// The position-suitability check uses it.
	/// </summary>
	public float GetScaledRadius()
	{
		float largerScale = Math.Max(objectTransform.localScale.x, objectTransform.localScale.y);
		return largerScale / 2f;
	}

	/// <summary>
	/// Casts a line straight down from the wheel center for RayLength against AllowedLayer. A hit
	/// marks the wheel grounded and records the hit point.
	/// </summary>
	public bool CheckGround()
	{
		RaycastHit2D raycastHit2D = Physics2D.Linecast(objectTransform.position, objectTransform.position - new Vector3(0f, RayLength, 0f), AllowedLayer);
		Debug.DrawLine(objectTransform.position, objectTransform.position - new Vector3(0f, RayLength, 0f), Color.red);
		if ((bool)raycastHit2D.collider)
		{
			IsGrounded = true;
			_currentHitPoint = raycastHit2D.point;
		}
		else
		{
			IsGrounded = false;
		}
		return IsGrounded;
	}

	/// <summary>
	/// Only the false case acts, zeroing linear and angular velocity; passing true changes nothing
	/// here.
	/// </summary>
	public void ChangeRigidbodySimulated(bool isSimulated)
	{
		if (!isSimulated)
		{
			_rigidBody2D.angularVelocity = 0f;
			_rigidBody2D.velocity = Vector2.zero;
		}
	}

	/// <summary>
	/// Ignores the trigger unless the owner is controllable or AI-driven, unprotected and not
	/// already in an unbalancer, and the collider is tagged UnBalancer.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (!Owner.CanControlOrAI() || Owner.IsProtected || Owner.enterUnbalancer || !collision.CompareTag("UnBalancer"))
		{
			return;
		}
		VehicleUnBalancer unBalancer = collision.GetComponent<VehicleUnBalancer>();
		// The dropper is never added to the item's list, so it is affected on every entry. Any
		// other player triggers the spring animation and is recorded, so it is affected only once
		// per item lifetime.
		if (unBalancer.IsPlayerEffectedByUnbalancer(Owner.playerID))
		{
			Owner.OnEnterUnBalancer(collision.GetComponent<VehiclePowerUpItem>().OwnerID, this, unBalancer.OwnerID);
			if (collision.GetComponent<VehiclePowerUpItem>().OwnerID != Owner.playerID)
			{
				collision.GetComponent<VehicleUnBalancer>().PlayAnimation();
				unBalancer.AddPlayerToEffectedPlayerList(Owner.playerID);
			}
		}
	}

	/// <summary>
	/// Halves the ground ray, stops the spin and starts the shrink. One Minimize followed by one
	/// Maksimize restores the original ray length.
	/// </summary>
	public void Minimize()
	{
		RayLength *= 0.5f;
		_rigidBody2D.angularVelocity = 0f;
		StartCoroutine("Minimizer");
	}

	/// <summary>
	/// Shrinks from the default scale in ten 0.01 s steps, each one tenth of the minimized scale.
	/// With default 1, the minimized scale is 0.5 and the step is 0.05, so the scale goes 1, 0.95 …
	/// 0.55, and the final line sets exactly 0.5.
	/// </summary>
	private IEnumerator Minimizer()
	{
		WaitForSeconds wait = new WaitForSeconds(0.01f);
		float steps = 10f;
		float decreaseStep = _minimizedScale / steps;
		float currentScale = defaultWheelSize;
		for (int i = 0; (float)i < steps; i++)
		{
			objectTransform.localScale = new Vector3(currentScale, currentScale, currentScale);
			yield return wait;
			currentScale -= decreaseStep;
			if (currentScale < _minimizedScale)
			{
				currentScale = _minimizedScale;
			}
		}
		objectTransform.localScale = new Vector3(_minimizedScale, _minimizedScale, _minimizedScale);
	}

	public void Maksimize()
	{
		RayLength *= 2f;
		StartCoroutine("Maksimizer");
	}

	/// <summary>
	/// Grows from the current x scale by one tenth of the minimized scale per step and stops adding
	/// once the default is reached. The final line sets x and y to the default and z to 1. From 0.5
	/// with default 1, the scale passes 0.55 … 1.0.
	/// </summary>
	private IEnumerator Maksimizer()
	{
		WaitForSeconds wait = new WaitForSeconds(0.01f);
		int steps = 10;
		float currentScale = objectTransform.localScale.x;
		float incrementValue = _minimizedScale / (float)steps;
		for (int i = 0; i < steps; i++)
		{
			yield return wait;
			if (currentScale < defaultWheelSize)
			{
				currentScale += incrementValue;
			}
			objectTransform.localScale = new Vector3(currentScale, currentScale, currentScale);
		}
		objectTransform.localScale = new Vector3(defaultWheelSize, defaultWheelSize, 1f);
	}

	public void SetAlphaToWheelSprite(float alpha)
	{
		// Keeps the sprite's RGB and replaces only alpha.
		Color color = new Color(WheelSprite.color.r, WheelSprite.color.g, WheelSprite.color.b, alpha);
		WheelSprite.color = color;
	}

	/// <summary>
	/// Checks the wheel's spot with 3-unit line casts. With ground below, the spot is valid unless
	/// the hit lies above the wheel's bottom edge. With no ground below, it is valid only if
	/// nothing lies above. An invalid spot lifts both the vehicle body and this wheel by 2 units.
	/// </summary>
	private void CheckVehiclePosition()
	{
		Vector3 wheelPosition = objectTransform.position;
		float scaledRadius = GetScaledRadius();
		float checkDistance = 3f;
		RaycastHit2D raycastHit2D = Physics2D.Linecast(wheelPosition, wheelPosition - new Vector3(0f, checkDistance, 0f), AllowedLayer);
		bool isPositionSuitable = false;
		if (raycastHit2D.collider == null)
		{
			RaycastHit2D upRayHit = Physics2D.Linecast(wheelPosition, wheelPosition + new Vector3(0f, checkDistance, 0f), AllowedLayer);
			isPositionSuitable = IsPositionSuitableUp(this, upRayHit);
		}
		else
		{
			isPositionSuitable = IsPositionSuitableDown(this, raycastHit2D);
		}
		Vector3 ownerPosition = Owner.objectTransform.position;
		if (!isPositionSuitable)
		{
			Owner.objectTransform.position = ownerPosition + new Vector3(0f, 2f, 0f);
			objectTransform.position += new Vector3(0f, 2f, 0f);
		}
	}

	private bool IsPositionSuitableDown(Wheel wheel, RaycastHit2D wheelRayHit)
	{
		bool result = false;
		// Example: a wheel at y 5 with scaled radius 0.5 has its bottom at 4.5, so a hit at 4.7 is
		// unsuitable and one at 4.0 is suitable.
		if (wheelRayHit.point.y > wheel.GetTransform().position.y - wheel.GetScaledRadius() && wheelRayHit.collider != null)
		{
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}

	private bool IsPositionSuitableUp(Wheel wheel, RaycastHit2D wheelRayHit)
	{
		bool result = false;
		if ((bool)wheelRayHit.collider)
		{
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Every contact plays the ground sound and requests a dust effect, passing isFrontWheel as
	/// extra info. A hard landing on the player-controlled vehicle, with relative y velocity above
	/// 15, also shakes the camera by that speed and requests the fall effect.
	/// </summary>
	private void OnCollisionEnter2D(Collision2D collision)
	{
		float magnitude = collision.relativeVelocity.magnitude;
		float volume = GetFixedVolumeValue(magnitude);
		AudioController.Instance.PlaySound(SoundTypes.ground, base.transform.position);
		_owner.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.dust, isFrontWheel));
		if (collision.relativeVelocity.y > 15f && Owner.controlling)
		{
			CameraMovementManager.instance.Shake(collision.relativeVelocity.y);
			_owner.visualComponentController.SendVisualChanges(new VisualComponentArgs(VisualEffectType.fallEffect, isFrontWheel));
		}
	}

	/// <summary>
	/// Adds a band value, chosen by impact speed, to one hundredth of the speed. The bands are:
	/// below 1 gives 0.05, 1–2 gives 0.1, 2–5 gives 0.15, 5–8 gives 0.2, 11–14 gives 0.3, 14–17
	/// gives 0.4, 17–20 gives 0.5, and anything else gives 0.6. Example: magnitude 3 gives 0.15 +
	/// 0.03 = 0.18.
	/// </summary>
	private float GetFixedVolumeValue(float magnitude)
	{
		float bandVolume = 0f;
		bandVolume = ((!(magnitude < 1f)) ? ((!(magnitude >= 1f) || !(magnitude < 2f)) ? ((!(magnitude >= 2f) || !(magnitude < 5f)) ? ((!(magnitude >= 5f) || !(magnitude < 8f)) ? ((!(magnitude >= 11f) || !(magnitude < 14f)) ? ((!(magnitude >= 14f) || !(magnitude < 17f)) ? ((!(magnitude >= 17f) || !(magnitude < 20f)) ? 0.6f : 0.5f) : 0.4f) : 0.3f) : 0.2f) : 0.15f) : 0.1f) : 0.05f);
		return magnitude / 100f + bandVolume;
	}

	/// <summary>
	/// Stops any running shrink first, so the two radius coroutines don't run together.
	/// </summary>
	public void IncreaseSize()
	{
		StopCoroutine("DecreaseWheelRadius");
		StartCoroutine("IncreaseWheelRadius");
	}

	/// <summary>
	/// Grows from the stored rest size, not the current scale, to 1.3 in ten 0.05 s steps. From a
	/// rest size of 1, each step adds 0.03, reaching 1.3 after about half a second.
	/// </summary>
	private IEnumerator IncreaseWheelRadius()
	{
		WaitForSeconds wait = new WaitForSeconds(0.05f);
		float increasingSteps = 10f;
		float targetSize = 1.3f;
		float increasingInAStep = (targetSize - _size) / increasingSteps;
		float currentSize = _size;
		for (int i = 0; (float)i < increasingSteps; i++)
		{
			currentSize += increasingInAStep;
			objectTransform.localScale = new Vector3(currentSize, currentSize, currentSize);
			yield return wait;
		}
		objectTransform.localScale = new Vector3(targetSize, targetSize, targetSize);
	}

	public void DecreaseSize()
	{
		StopCoroutine("IncreaseWheelRadius");
		StartCoroutine("DecreaseWheelRadius");
	}

	/// <summary>
	/// Steps from the current x scale back to the rest size in ten 0.05 s steps; from 1.3 to 1,
	/// each step removes 0.03. The final line sets the rest size exactly.
	/// </summary>
	private IEnumerator DecreaseWheelRadius()
	{
		WaitForSeconds wait = new WaitForSeconds(0.05f);
		float increasingSteps = 10f;
		float targetSize = _size;
		float currentSize = objectTransform.localScale.x;
		float decreasingInAStep = (currentSize - targetSize) / increasingSteps;
		for (int i = 0; (float)i < increasingSteps; i++)
		{
			currentSize -= decreasingInAStep;
			objectTransform.localScale = new Vector3(currentSize, currentSize, currentSize);
			yield return wait;
		}
		objectTransform.localScale = new Vector3(targetSize, targetSize, targetSize);
	}
}
