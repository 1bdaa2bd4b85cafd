using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Rendering;

////<summary>
//// This script is used as the base stencil for any specific animation controller script
////</summary>
public abstract class BaseSpineAnimController : MonoBehaviour
{
	////<summary>
	//// The SkeletonAnimation component of the character
	////</summary>
	public SkeletonAnimation skeletonAnimation;
	
	////<summary>
	//// State of the character's animation
	////</summary>
	protected Spine.AnimationState spineAnimationState;
	
	////<summary>
	//// The currentAnim is the actual animation playing
	////</summary>
	protected Spine.TrackEntry currentAnim;

	////<summary>
	//// The mesh renderer for the spine stencil
	////</summary>
	protected MeshRenderer spineMesh;

	////<summary>
	//// The skinName is used to change race suits during runtime
	////</summary>
	protected int index = 0;
	
	////<summary>
	//// Whatever the skinName is, we need to update the skinName list to add all
	//// the skinName name. See set skinName's in Unity. 
	////</summary>
	public String[] skins;

	////<summary>
	//// This is used to stop the player from being able to change animations
	////</summary>
	protected bool dontChangeAnimType = false;
	
	////<summary>
	//// Initializes the character initial state
	////</summary>
	private void Awake()
	{
		// The skeleton and mesh are cached from this object's SkeletonAnimation, which replaces
		// any reference assigned in the inspector.
		index = 0;
		skeletonAnimation = GetComponent<SkeletonAnimation>();
		spineAnimationState = skeletonAnimation.AnimationState;
		spineMesh = skeletonAnimation.gameObject.GetComponent<MeshRenderer>();
		dontChangeAnimType = false;
	}

	////<summary>
	//// Returns the skin name of an index of the skinListManager's skin name list
	////</summary>
	public string GetSkinName(int index)
	{
		// The modulo wraps any non-negative index into the skin list; for example, index 7 with 3
		// skins gives skins[1]. An empty list throws, and a negative index gives a negative
		// remainder, which is out of range.
		return skins[index % skins.Length];
	}

	////<summary>
	//// Turns the visibility of the character on or off
	////</summary>
	public void ChangeVisibility(bool visible)
	{
		spineMesh.enabled = visible;
	}

	////<summary>
	//// Changes the spine stencil color 
	////</summary>
	public void ChangeSkinColor(Color color)
	{
		skeletonAnimation.skeleton.SetColor(color);
	}

	////<summary>
	//// Changes the spine stencil order
	////</summary>
	public virtual void SetOrder(int order)
	{
		// The renderer is fetched again on each call instead of using the cached spineMesh.
		skeletonAnimation.gameObject.GetComponent<MeshRenderer> ().sortingOrder = order;
	}

	////<summary>
	//// Virtual method that changes animation state
	////</summary>
	public abstract void ChangeAnimationState(System.Object type);
	
	////<summary>
	//// Virtual method that changes the animation speed
	////</summary>
	public abstract void ChangeAnimationSpeed(float speed);
	
	////<summary>
	//// Virtual method that changes the skinName
	////</summary>
	public abstract void ChangeSkin(int index, int level);
}
