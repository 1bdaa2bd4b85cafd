using UnityEngine;

public class RopeSpineRebornProtection : SpineRebornProtectionVisualComponent
{
	/// <summary>
	/// Unlike the base Spine version, the animation state is left unchanged.
	/// </summary>
	public override void MakeAlive()
	{
		playerReference.ObjectRigidbody.simulated = true;
		playerReference.ChangeIsAlive(true);
	}
}
