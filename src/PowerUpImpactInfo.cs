/*
 * Carries one byte Direction value, which stays zero until set.
 */
using UnityEngine;

public class PowerUpImpactInfo 
{
	public byte Direction = 0;
}
