using DG.Tweening;
using FunRaceSounds;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// It creates card intended for opponent and keep card's all animations and logics.
/// </summary>
public class OpponentCard : CharacterCardUIObject
{
	public SearchingOpponentAnimation _searchingOpponentAnim;

	protected bool IsOnSocialMenu;

	public override void Init()
	{
		base.Init();

		CharacterImage.gameObject.SetActive(false);

		_searchingOpponentAnim.Init();

		// A sub time of 1 gives 0.4 s for the background and 0.2 s for each scale step in
		// OpenAnim.
		_subAnimationTime = 1f;
		_activeBackgroundSize = new Vector2(306f, 365f);
		// Only the height collapses (365 to 50), so the card folds vertically and keeps its 306
		// width.
		_deactiveBackgroundSize = new Vector2(306f, 50f);
		_activeRectSize = new Vector3(1f, 1f, 1f);
		// A zero scale on x and y hides the name, level and icons while the z scale stays at 1.
		_deactiveRectSize = new Vector3(0f, 0f, 1f);

		InitPowerupRects();
	}

	public override void OpeningAnimation()
	{
		// Stopping the opposite coroutine first keeps a late close from undoing an open that is
		// still running.
		StopCoroutine("CloseAnim");
		StartCoroutine("OpenAnim");
	}

	private IEnumerator OpenAnim()
	{
		// Waits for the slide-in tween to finish before the card contents grow.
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

		PowerupRects[2].PowerupRectTransform.DOScale(_activeRectSize, powerAnimTime);

		// Searching starts only after the last rect starts scaling, and StartSearching skips it if
		// data has already come in.
		StartSearching();
	}

	public override void SetIsOnSocialMenu(bool condition)
	{
		IsOnSocialMenu = condition;
		if (IsOnSocialMenu)
		{
			PlayerName.text = "Waiting";
		}
	}

	public override void ClosingAnimation()
	{
		StopCoroutine("OpenAnim");
		StartCoroutine("CloseAnim");
	}

	private IEnumerator CloseAnim()
	{
		yield return new WaitForSeconds(_animationTime);

		// Sizes are set at once rather than tweened, since the card has already slid off screen by
		// now.
		BackgroundRect.sizeDelta = _deactiveBackgroundSize;
		SetDeactiveSizeToPowerupRects();

		PlayerName.transform.localScale = _deactiveRectSize;
		PlayerLevel.transform.localScale = _deactiveRectSize;

		ResetCard();
	}

	private void StartSearching()
	{
		// No question-mark loop runs once the opponent data is set, or while the card is on the
		// social menu.
		if (!_isDataSetted && !IsOnSocialMenu)
		{
			_searchingOpponentAnim.Activate();
			_searchingOpponentAnim.StartSearchingAnimation();
		}
	}

	/// <summary>
	/// Stops searching animation and animates character image entrance.
	/// </summary>
	public override void StopSearchingAnimation()
	{
		StartCoroutine("StopSearch");
	}

	private IEnumerator StopSearch()
	{
		// Waits 0.3 s, stops the loop, then waits 0.3 s more so the last mark can slide out before
		// the image shows.
		var wait = new WaitForSeconds(0.3f);

		yield return wait;
		_searchingOpponentAnim.StopAnimation();
		yield return wait;

		_searchingOpponentAnim.gameObject.SetActive(false);
		CharacterImage.gameObject.SetActive(true);
		// The image starts at zero scale so it pops in: 0.25 s up to 1.1, then 0.05 s back down to
		// 1.
		CharacterImage.transform.localScale = Vector3.zero;

		AudioController.Instance.PlaySoundAtCamPos(SoundTypes.opponentsFound, 0.15f);

		CharacterImage.transform.DOScale(1.1f, 0.25f).OnComplete(() =>
		{
			CharacterImage.transform.DOScale(1f, 0.05f);
		});
	}

	public override void ResetCard()
	{
		base.ResetCard();
		CharacterImage.gameObject.SetActive(false);

		PlayerLevel.text = string.Empty;

		for (int i = 0; i < PowerupRects.Length; i++)
		{
			PowerupRects[i].ResetPowerupRect();
		}

		_isDataSetted = false;

		// The searching object is turned back on for the next search; StopAnimation only starts
		// its coroutine while the object is active.
		_searchingOpponentAnim.gameObject.SetActive(true);
		_searchingOpponentAnim.StopAnimation();

		if (IsOnSocialMenu)
		{
			PlayerName.text = "Waiting";
		}
	}

	/// <summary>
	/// It calculates card's active and diactive anchor positions.
	/// </summary>
	public override void CalculateCoordinates(float canvasWidth)
	{
		//activated coordinate is not change.
		_activatedCoordinate = new Vector2(0, 0);

		//calculates deactivated coordinate by considering card's width and card's position.
		float coordinateX = canvasWidth * _rectTransform.anchorMax.x;
		// mod is the space to the right of the anchor; adding the card width moves the card fully
		// past the right edge.
		float mod = canvasWidth - coordinateX;
		_deactivtedCoordinate = new Vector2(mod + _rectTransform.rect.width, 0);

		SetAnchoredPosition(_deactivtedCoordinate);
	}

	#region Animations
	/// <summary>
	/// It contains animations of opponent cards which will be played while card is changing state from
	/// inactive to active and animates card to active position.
	/// </summary>
	public override void PlayActivateAnimation()
	{
		// The content animation begins at the same moment as the slide, and OpenAnim waits out
		// _animationTime.
		OpeningAnimation();
		_rectTransform.DOAnchorPosX(_activatedCoordinate.x, _animationTime);
	}

	/// <summary>
	/// It contains animations of opponent cards which will be played while card is changing state from
	/// active to inactive and animates card to inactive position.
	/// </summary>
	public override void PlayDeactivateAnimation()
	{
		_rectTransform.DOAnchorPosX(_deactivtedCoordinate.x, _animationTime);
		ClosingAnimation();
	}
	#endregion
}
