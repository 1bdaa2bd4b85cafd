/*
 * Shows one shared tooltip panel beside a clicked UI object. Callers fill it through the static
 * ShowTooltip overloads, either by looking up a localized entry by id from LanguageManager or with
 * raw strings; filling hides the panel. SetPosition then decides whether the same object was
 * clicked again, which hides the panel, or starts a short coroutine that places the panel above or
 * below the object, turns the matching arrow on and shows the panel with a scale pop. Update,
 * together with any change of the focused canvas, hides the panel and clears the click state once
 * selection moves away from the last clicked object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using DG.Tweening;
using FunRaceSounds;

public class Tooltip : PanelManager
{
	public static Tooltip instance = null;

	public RectTransform panel;
	public Image arrowTop;
	public Image arrowBottom;

	public RectTransform placementTop;
	public RectTransform placementBottom;
	public Transform tooltipPivot;

	public TextMeshProUGUI title;
	public TextMeshProUGUI info;
	public TextMeshProUGUI description;

	private LanguageManager languageManager;

	private Vector2 canvasSize;

	private GameObject lastClickedObject;
	private bool sameObjectClicked;

	private void Start()
	{
		Init();
	}

	public override void Init()
	{
		base.Init();

		EventManager.OnFocusedCanvasChanged += EventManager_OnFocusedCanvasChanged;

		// The first instance becomes the static one used by every static method; later instances
		// destroy themselves.
		if (instance == null)
		{
			instance = this;
			languageManager = FindObjectOfType<LanguageManager>();
			canvasSize = GetCanvasSize();

			// Runs the placement path once on a far-off object so that lastClickedObject is set;
			// Update clears it on its next check, since that object is never selected.
			GameObject hiddenObject = new GameObject();
			hiddenObject.transform.position = new Vector3(99999, 99999, 99999);

			SetPosition(hiddenObject);
		}
		else if (instance != this)
		{
			Destroy(this.gameObject);
		}
	}

	private void EventManager_OnFocusedCanvasChanged()
	{
		Deactivate();
		sameObjectClicked = false;
		lastClickedObject = null;
	}

	public static void ShowTooltip(LanguageManager.TooltipContentType tooltipContentType, int id)
	{
		AudioController.Instance.PlaySoundAtCamPos(SoundTypes.tooltip, 0.7f);

		LanguageManager.TooltipContent tooltipContent = instance.GetTooltipContent(tooltipContentType, id);
		instance.SetText(tooltipContent);
	}

	public static void ShowTooltip(string title, string info, string description)
	{
		AudioController.Instance.PlaySoundAtCamPos(SoundTypes.tooltip, 0.7f);

		instance.SetText(title, info, description);
	}

	private LanguageManager.TooltipContent GetTooltipContent(LanguageManager.TooltipContentType tooltipContentType, int id)
	{
		LanguageManager.TooltipContent[] tooltipContents = languageManager.GetTooltips(tooltipContentType);

		for (int i = 0; i < tooltipContents.Length; i++)
		{
			if (id == tooltipContents[i].id)
			{
				return tooltipContents[i];
			}
		}

		// An id that matches no entry gets the last entry in the category.
		return tooltipContents[tooltipContents.Length - 1];
	}

	public static void SetPercentage(int percentage)
	{
        // Fills the {value} placeholder in the current description; once it is replaced, later
        // calls find nothing to replace until the text is set again.
        instance.description.text = instance.description.text.Replace("{value}", percentage.ToString());
	}

	public void SetText(LanguageManager.TooltipContent tooltipContent)
	{
		title.text = tooltipContent.title;
		info.text = tooltipContent.info;
		description.text = tooltipContent.description;

		// Hiding after a text change leaves showing to SetPosition's coroutine, which activates
		// the panel once it is placed.
		Deactivate();
	}

	public void SetText(string title, string info, string description)
	{
		this.title.text = title;
		this.info.text = info;
		this.description.text = description;

		Deactivate();
	}

	public void SetInfo(string info)
	{
		this.info.text = info;
		Deactivate();
	}

	public static void SetPosition(GameObject clickedObject, Vector3 shiftPos = new Vector3())
	{
		// Clicks alternate on the same object: the first click shows, the second hides and sets
		// sameObjectClicked, the third shows again because the flag is then true.
		if (instance.lastClickedObject == clickedObject && !instance.sameObjectClicked)
		{
			instance.Deactivate();
			instance.sameObjectClicked = true;
		}
		else
		{
			// Started by name so that StopCoroutine with the same string could stop it; shiftPos
			// offsets the anchor point.
			instance.StartCoroutine("DelaySetPosition", clickedObject.transform.position + shiftPos);
			instance.sameObjectClicked = false;
		}

		instance.lastClickedObject = clickedObject;
	}

	private void Update()
	{
		if (lastClickedObject != null)
		{
			// Hides as soon as nothing is selected or a different object is selected.
			if (EventSystem.current.currentSelectedGameObject == null || EventSystem.current.currentSelectedGameObject != lastClickedObject)
			{
				Deactivate();
				sameObjectClicked = false;
				lastClickedObject = null;
			}
		}
	}

	private IEnumerator DelaySetPosition(Vector3 buttonPos)
	{
		yield return new WaitForSeconds(0.01f);

		instance.arrowBottom.transform.position = buttonPos;
		instance.arrowTop.transform.position = buttonPos;
		instance.panel.transform.position = buttonPos;

		// The panel rect is scaled by the canvas scale to get its screen-space size.
		float width = instance.panel.rect.width * instance._canvasRect.localScale.x;
		float height = instance.panel.rect.height * instance._canvasRect.localScale.y;
		// The panel sits 32.5% of its width to one side of the arrow: with width 400 the panel
		// centre is 130 left of the arrow, or 130 right of it when the left edge check flips the
		// sign.
		float shiftX = width * .325f;

		float leftEdge = instance.panel.transform.position.x - width;
		float topEdge = instance.panel.transform.position.y + height;

		// A button at y 900 with a scaled height of 300 reaches 1200, so on a 1080-pixel screen
		// the panel goes below and uses the top arrow.
		bool passesTopEdge = topEdge > Screen.height;
		bool passesLeftEdge = leftEdge < 0;

		instance.arrowBottom.enabled = !passesTopEdge;
		instance.arrowTop.enabled = passesTopEdge;

		if (passesLeftEdge)
		{
			instance.panel.transform.position += new Vector3(-width, 0, 0);
			shiftX = -shiftX;
		}

		if (passesTopEdge)
		{
			// With the pivot at the top, the panel hangs down from placementTop; the else branch
			// pivots at the bottom and sits on placementBottom.
			instance.panel.pivot = new Vector2(.5f, 1);

			instance.panel.transform.position = new Vector3(
				instance.arrowTop.transform.position.x - shiftX,
				instance.placementTop.position.y,
				0);
		}
		else
		{
			instance.panel.pivot = new Vector2(.5f, 0);

			instance.panel.transform.position = new Vector3(
				instance.arrowBottom.transform.position.x - shiftX,
				instance.placementBottom.position.y,
				0);
		}

		Activate();
	}

	public override void Activate()
	{
		_canvas.enabled = true;
		// Sorting order 10 puts the tooltip canvas above canvases with a lower order.
		_canvas.sortingOrder = 10;

		AnimateAppear();
	}

	public override void Deactivate()
	{
		_canvas.enabled = false;
	}

	private void AnimateAppear()
	{
		// The panel scales up to 1.2 and back to 1, each step taking 0.07 seconds.
		Sequence sequence = DOTween.Sequence();
		Tweener scaleUp = panel.DOScale(1.2f, 0.07f);
		Tweener scaleDown = panel.DOScale(1f, 0.07f);

		sequence.Append(scaleUp);
		sequence.Append(scaleDown);
	}

	private void OnDestroy()
	{
		EventManager.OnFocusedCanvasChanged -= EventManager_OnFocusedCanvasChanged;
	}
}
