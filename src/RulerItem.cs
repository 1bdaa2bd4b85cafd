/*
 * Shows one player's marker on the race-progress ruler. It wraps a marker image and its child rank
 * label, maps the player's world x onto the ruler's local width, and writes an ordinal rank only
 * for the controlling player. Init must run before SetPositionLimits, which reads the RulerUI on
 * the marker's new parent. SetPositionLimits must run before SetPosition, and before SetRulerImage
 * for players not under local control, because both use the values it caches.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class RulerItem
{
	public BasePlayer playerReferece;

	public Image RulerObjectImage;

	private int _id;
	private TextMeshProUGUI _orderText;
	private float _mapStartX;
	private float _mapEndX;
	private RulerUI _rulerLimits;
	private float mapDelta;
	private float rulerLimit;
	bool isControlling;
	

	public void Init(GameObject rulerObject, GameObject parent,bool controlling)
	{
		isControlling = controlling;
		RulerObjectImage = rulerObject.GetComponent<Image>();

		_orderText = rulerObject.GetComponentInChildren<TextMeshProUGUI>();

		RulerObjectImage.transform.SetParent(parent.transform);
		RulerObjectImage.transform.position = new Vector3(0, 0, 0);
		RulerObjectImage.transform.localScale = new Vector3(1, 1, 1);

	}

	public void SetColorOfText(Color color)
	{
		_orderText.color = color;
	}
	public void SetColorOfImage(Color color)
	{
		RulerObjectImage.color = color;
	}

	public void SetPositionLimits(float mapStartX, float mapEndX)
	{
		_mapStartX = mapStartX;
		_mapEndX = mapEndX;

		_rulerLimits = RulerObjectImage.transform.parent.GetComponent<RulerUI>();

		// The marker starts at the ruler's start point, and the width below is measured in the
		// ruler's local units.
		RulerObjectImage.transform.localPosition = _rulerLimits.UIStartPosition.localPosition;
		// Stores the reciprocal of the map length so SetPosition can multiply instead of divide.
		mapDelta = 1 / Mathf.Abs(_mapStartX - _mapEndX);

		rulerLimit = Mathf.Abs(_rulerLimits.UIStartPosition.localPosition.x - _rulerLimits.UIEndPosition.localPosition.x);
	}

	public void SetPosition()
	{
		float playerPositionX = playerReferece.GetPosition().x;
		// Scales the raw player x by ruler width over map length; for example, a map from 0 to 100
		// on a ruler 400 wide puts x = 25 at 100.
		float rulerItemNewPoitionX = playerPositionX * rulerLimit * mapDelta;

		

		// Negative results clamp to 0; no upper bound is applied.
		if (rulerItemNewPoitionX < 0)
		{
			rulerItemNewPoitionX = 0;
		}
		RulerObjectImage.rectTransform.anchoredPosition = new Vector2(rulerItemNewPoitionX, 0);

        // Rank updates stop once the player has finished, so the last rank shown stays on the
        // label.
        if (!playerReferece.isFinished)
        {
            SetOrderText(playerReferece.Rank);
        }
		
	}
	public void SetId(int id)
	{
		_id = id;

	}
	public int GetId()
	{
		return _id;
	}

	/// <summary>
	/// Only the controlling player's marker gets text: 1 gives "1st", 3 gives "3rd", and 4 gives
	/// "4th".
	/// </summary>
	public void SetOrderText(int order)
	{
		if (isControlling)
		{
			_orderText.text = order.ToString();
			if (order == 1)
			{
				_orderText.text += "st";
			}
			else if (order == 2)
			{
				_orderText.text += "nd";
			}
			else if (order == 3)
			{
				_orderText.text += "rd";
			}
			else
			{
				_orderText.text += "th";
			}
		}
	}

	public void SetOrderText(string message)
	{
		_orderText.text = message;
	}

	/// <summary>
	/// The marker goes to the front of its sibling list, and then the ruler background goes in
	/// front of it, so the background draws before it when they share a parent.
	/// </summary>
	public void SetRulerImage(Sprite sprite,bool isControlling)
	{
		RulerObjectImage.sprite = sprite;
		if (!isControlling)
		{ 
			RulerObjectImage.transform.SetAsFirstSibling();
			_rulerLimits.RulerBGImage.SetAsFirstSibling();
		}
	}
}
