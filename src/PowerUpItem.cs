/*
 * Base component for power-up objects placed in the scene, such as mines and bazookas. It stores
 * the item's type, owner id, powerup id, owning power-up, and a target id that starts at 0. Its
 * virtual hooks do nothing until a subclass overrides them.
 */
using UnityEngine;
 
public class PowerUpItem : MonoBehaviour
{
	public PowerUpType type;
	private int _ownerID;
	private int _powerupID;
	private PowerUp _ownerPowerUp;
	private int _targetId = 0;

	public int OwnerID
	{
		get
		{
			return _ownerID;
		}

		set
		{
			_ownerID = value;
		}
	}

	public int PowerupID
	{
		get
		{
			return _powerupID;
		}
		
		set
		{
			_powerupID = value;
		}
	}

	public PowerUp OwnerPowerup
	{
		get
		{
			return _ownerPowerUp;
		}
		set
		{
			_ownerPowerUp = value;
		}
	}

	public void SetTargetId (int id)
	{
		_targetId = id;
	}

	public int GetTargetId ()
	{
		return _targetId;
	}

	public virtual void Init () 
	{ 
	}

	public virtual void Execute(int id , float reactionTime)
	{
	}

	public virtual void Deactivate()
	{
	}

	public virtual Vector2 PowerupVelocity ()
	{
		return Vector2.zero;
	}

	public virtual void SendMissile(Transform source , Transform target)
	{
	}

	public virtual void PowerUpItemUpdate ()
	{
	}
}
