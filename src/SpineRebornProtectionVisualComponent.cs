using UnityEngine;
using Spine.Unity;

public class SpineRebornProtectionVisualComponent : RebornProtectionVisualComponent
{
    public SkeletonAnimation CharacterSkeletonAnimation;

    public override void ChangeCharacterColor(Color color)
	{
        // The skeleton and the ruler marker get the same tint.
        CharacterSkeletonAnimation.skeleton.SetColor(color);
        RulerManager.Instance.ChangeCharacterColor(playerReference.playerID, color);
	}

	public override void MakeAlive()
	{
        // The run animation is set before physics and the alive flag come back.
        playerReference.AnimController.ChangeAnimationState(SpineAnimationTypes.run);
        playerReference.ObjectRigidbody.simulated = true;
        playerReference.ChangeIsAlive(true);
    }
}
