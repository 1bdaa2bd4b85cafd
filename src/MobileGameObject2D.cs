/*
 * Abstract touch-aware visual object that adds empty OnTouchDown and OnTouchUp handlers for
 * subclasses and keeps the base ObjectStart transform caching.
 */
using UnityEngine;

public abstract class MobileGameObject2D : BaseVisualObject , ITouchEventCallbacks
{
	
/*########## ########## ########## ##########*/
/*#region Event Functions*/
/*########## ########## ########## ##########*/
	protected MobileGameObject2D()
	{
	}

	public override void ObjectStart()
	{
		base.ObjectStart();
	}

/********** TOUCH EVENTS **********/
	public virtual void OnTouchDown(ObbetecTouchEvent touchEvent)
	{
	}

	public virtual void OnTouchUp(ObbetecTouchEvent touchEvent)
	{
	}
}
