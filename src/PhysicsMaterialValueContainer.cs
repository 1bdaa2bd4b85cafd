/*
 * Plain holder for one friction and one bounciness value.
 */
using UnityEngine;

public class PhysicsMaterialValueContainer
{
	public float friction;
	public float bounciness;
}
