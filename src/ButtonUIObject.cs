/*
 * Gives a UI button a pressed feel: on pointer down it shrinks to 90% of its current scale and
 * plays a down sound, and on pointer up it returns to the scale recorded at Init and plays an up
 * sound. Init records that scale and then wires both handlers through EventTrigger components on
 * the same GameObject. Subclasses can override the touch handlers or the sound helpers.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using FunRaceSounds;
using UnityEngine.Events;
using System;

public class ButtonUIObject : UIObject
{ 	
	/// <summary>
	/// X scale captured in Init and used as the rest size on release; DOScale with a float sets all
	/// three axes to it.
	/// </summary>
	protected float localScaleTemp;
	Button button;

	const float touchAnimationTime = 0.05f;
	const float sizeDivisionConst = 0.9f;

	public override void Init()
	{
		base.Init();
		localScaleTemp = transform.localScale.x;

		Setup();
	}

	public virtual void OnTouchDown()
	{
		// Works from the live scale, not the stored one. For example, a button at scale 1 tweens
		// to 0.9 over 0.05 seconds.
		float scaleDown = this._rectTransform.transform.localScale.x * sizeDivisionConst;

		this._rectTransform.DOScale(scaleDown, touchAnimationTime).SetEase(Ease.InOutSine);
		AudioController.Instance.PlayUISound(SoundTypes.uiButtonDown);
	}

	public virtual void OnTouchUp()
	{
		this._rectTransform.DOScale(localScaleTemp, touchAnimationTime).SetEase(Ease.InOutSine);
		AudioController.Instance.PlayUISound(SoundTypes.uiButtonUp);
	}

	private void Setup()
	{
		// Cached only for GetButtonComponent; the press effects come from the EventTrigger
		// entries, not from this Button.
		button = GetComponent<Button>();
		AddActionToButton(EventTriggerType.PointerDown, () => OnTouchDown());
		AddActionToButton(EventTriggerType.PointerUp, () => OnTouchUp() );
	}

	private void AddActionToButton(EventTriggerType eventTriggerType, Action action)
	{
		// Each call adds a separate EventTrigger component, so Setup leaves two on the object.
		// Every further Init call adds two more, and each handler then fires once per
		// registration.
		EventTrigger trigger = gameObject.AddComponent<EventTrigger>();
		EventTrigger.Entry entry = new EventTrigger.Entry { eventID = eventTriggerType };
		entry.callback.AddListener((e)=>
			{
				action();
			});
		trigger.triggers.Add(entry);
	}

	public Button GetButtonComponent()
	{
		return button;
	}

	/// <summary>
	/// Plays the same sounds as the touch handlers without any scaling, for callers that want audio
	/// only.
	/// </summary>
	public virtual void PlayOnClickSound()
	{
		AudioController.Instance.PlayUISound(SoundTypes.uiButtonDown);	
	}

	public virtual void PlayReleaseSound()
	{
		AudioController.Instance.PlayUISound(SoundTypes.uiButtonUp);	
	}
}
