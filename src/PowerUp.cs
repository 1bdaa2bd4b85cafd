/*
 * Base component for power-ups; its virtual Execute, Init and Deactivate overloads do nothing
 * until a subclass overrides them. It also holds one PowerUp reference through SetPowerUp and
 * GetPowerUp, which the default Init sets to itself.
 */
using UnityEngine;
 
public class PowerUp : MonoBehaviour
{
 
 	private PowerUp _powerUp;

    public virtual void Execute(int ownerID,int powerupID , float reactionTime) 
	{
	}

	public virtual void Execute(int ownerID , int powerupID , float reactionTime , Vector3 position) 
	{
	}

	// Use this for initialization
	public virtual void Init () 
	{
		SetPowerUp (this);
	}

	public virtual void Init (int id)
	{
	}

	public void SetPowerUp (PowerUp powerUp)
	{
		_powerUp = powerUp;
	}

	public PowerUp GetPowerUp ()
	{
		return _powerUp;
	}

	public virtual void Deactivate(){}
	public virtual void Deactivate(GameObject go) {}
	public virtual void Deactivate(GameObject go , float animationThreshold) {}
}
