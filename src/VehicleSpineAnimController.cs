/*
 * Drives a vehicle's Spine animations on track 0 and sets the rider sprite's image, rotation and
 * sorting order. ChangeAnimationState expects a VehicleSpineAnimTypes value boxed as object. If
 * nothing is playing, it first starts the looping ride animation. It then switches to the
 * requested animation only when a different one is current, so repeated requests don't restart it.
 */
using System.Collections;
using Spine.Unity;
using UnityEngine;

public class VehicleSpineAnimController : BaseSpineAnimController
{
	public CharacterSkinDataGame SkinData;

	public SpriteRenderer CharacterSprite;

	[SpineAnimation("", "", true)]
	public string rideAnimationName;

	[SpineAnimation("", "", true)]
	public string gasAnimationName;

	[SpineAnimation("", "", true)]
	public string brakeAnimationName;

	public override void ChangeAnimationState(object type)
	{
		VehicleSpineAnimTypes vehicleSpineAnimTypes = (VehicleSpineAnimTypes)type;
		if (currentAnim == null)
		{
			currentAnim = spineAnimationState.SetAnimation(0, rideAnimationName, loop: true);
		}
		switch (vehicleSpineAnimTypes)
		{
		case VehicleSpineAnimTypes.Ride:
			if (currentAnim.animation.Name != rideAnimationName)
			{
				currentAnim = spineAnimationState.SetAnimation(0, rideAnimationName, loop: true);
			}
			break;
		case VehicleSpineAnimTypes.Gas:
			if (currentAnim.animation.Name != gasAnimationName)
			{
				// Gas and brake play once rather than looping.
				currentAnim = spineAnimationState.SetAnimation(0, gasAnimationName, loop: false);
			}
			break;
		case VehicleSpineAnimTypes.Brake:
			if (currentAnim.animation.Name != brakeAnimationName)
			{
				currentAnim = spineAnimationState.SetAnimation(0, brakeAnimationName, loop: false);
			}
			break;
		}
	}

	/// <summary>
	/// Clears dontChangeAnimType after 0.1 s.
	/// </summary>
	private IEnumerator ChangeAnimState()
	{
		yield return new WaitForSeconds(0.1f);
		dontChangeAnimType = false;
	}

	/// <summary>
	/// The speed applies only to the track entry that is current now. Each later SetAnimation
	/// returns a new entry, so the speed has to be set again after any switch.
	/// </summary>
	public override void ChangeAnimationSpeed(float speed)
	{
		if (currentAnim != null)
		{
			currentAnim.timeScale = speed;
		}
	}

	public override void ChangeSkin(int index, int level)
	{
		// SkinData is initialised on every skin change, before the lookup by index and level.
		SkinData.Init();
		SpriteToRotationStruct characterSkin = SkinData.GetCharacterSkin(index, level);
		CharacterSprite.sprite = characterSkin.Image;
		CharacterSprite.transform.localEulerAngles = new Vector3(0f, 0f, characterSkin.Rotation);
	}

	public override void SetOrder(int order)
	{
		CharacterSprite.sortingOrder = order;
	}
}
