using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// It creates card intended for player and keep card's all animations and logics.
/// </summary>
public class PlayerCardUIObject : CharacterCardUIObject
{
	public override void Init()
	{
		base.Init();

		// The threshold is set before CalculateCoordinates in case that method relies on it.
		_threshold = 78.65f;
		CalculateCoordinates();		//It calculates active and deactive anchor positions for player card.

		_subAnimationTime = 1f;
		_activeBackgroundSize = new Vector2(342.7f, 400f);
		_deactiveBackgroundSize = new Vector2(342.7f, 50f);
		_activeRectSize = new Vector3(1f, 1f, 1f);
		_deactiveRectSize = new Vector3(0f, 0f, 1f);

		InitPowerupRects();
	}


	/// <summary>
	/// It calculates card's active and diactive anchor positions depends on canvas size.
	/// </summary>
	public override void CalculateCoordinates()
	{
		//activated coordinate is calculated by scaling canvas width by 0.27 value.
		float scaleX = _parentPanel.GetCanvasSize().x * 0.27f;

		//deactivated coordinate is card's current anchored position.
		_deactivtedCoordinate = new Vector2(_rectTransform.anchoredPosition.x, _rectTransform.anchoredPosition.y);
		// Example: a 1920 wide canvas gives 1920 * 0.27 / 2 = 259.2 on x, and y stays the same.
		_activatedCoordinate = new Vector2(scaleX / 2f, _rectTransform.anchoredPosition.y);
	}

	public override void OpeningAnimation()
	{
		StopCoroutine("CloseAnim");
		StartCoroutine("OpenAnim");
	}

	private IEnumerator OpenAnim()
	{
		yield return new WaitForSeconds(_animationTime);

		float bgAnimTime = (_subAnimationTime / 10f) * 4f;
		float powerAnimTime = (_subAnimationTime / 10f) * 2f;
		var powerAnimWait = new WaitForSeconds(powerAnimTime);

		BackgroundRect.DOSizeDelta(_activeBackgroundSize, bgAnimTime);
		yield return new WaitForSeconds(bgAnimTime);

		PlayerName.transform.DOScale(_activeRectSize, powerAnimTime);
		PlayerLevel.transform.DOScale(_activeRectSize, powerAnimTime);
		yield return powerAnimWait;

		PowerupRects[0].PowerupRectTransform.DOScale(_activeRectSize, powerAnimTime);
		yield return powerAnimWait;

		PowerupRects[1].PowerupRectTransform.DOScale(_activeRectSize, powerAnimTime);
		yield return powerAnimWait;

		// The player card never starts the searching animation, unlike the opponent card.
		PowerupRects[2].PowerupRectTransform.DOScale(_activeRectSize, powerAnimTime);
	}

	#region Animations
	/// <summary>
	/// It contains animations of player card which will be played while card is changing state from
	/// inactive to active and animates card to active position.
	/// </summary>
	public override void PlayActivateAnimation()
	{
		OpeningAnimation();
		_rectTransform.DOAnchorPosX(_activatedCoordinate.x, _animationTime);
	}

	/// <summary>
	/// It contains animations of player card which will be played while card is changing state from
	/// active to inactive and animates card to inactive position.
	/// </summary>
	public override void PlayDeactivateAnimation()
	{
		_rectTransform.DOAnchorPosX(_deactivtedCoordinate.x, _animationTime);
		ClosingAnimation();
	}

	public override void ClosingAnimation()
	{
		StopCoroutine("OpenAnim");
		StartCoroutine("CloseAnim");
	}

	private IEnumerator CloseAnim()
	{
		yield return new WaitForSeconds(_animationTime);

		// Only the sizes are reset here; this close does not call ResetCard, so the data and icons
		// stay.
		BackgroundRect.sizeDelta = _deactiveBackgroundSize;
		SetDeactiveSizeToPowerupRects();

		PlayerName.transform.localScale = _deactiveRectSize;
		PlayerLevel.transform.localScale = _deactiveRectSize;
	}
	#endregion
}
