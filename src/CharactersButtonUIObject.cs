/*
 * Drives a characters button that slides vertically between a lowered rest spot and a raised spot.
 * Init extends the base button setup, computes both targets from the current layout and starts the
 * notification animation. The activate and deactivate tweens move only the Y coordinate.
 */
using UnityEngine;
using DG.Tweening;

public class CharactersButtonUIObject : ButtonUIObject {

	public NotificationAnimation NotificationAnimation;

	public override void Init() {
		base.Init();

		_threshold = 1;
		// Reads the current anchored position, so it must run before the button has been moved.
		// The threshold is set on the line above because the calculation uses it.
		CalculateCoordinates();

		NotificationAnimation.EnableAnimations(true);

		// Assigns fixed values to the inherited Position43 and Scale43 fields.
		Position43 = new Vector2(-193.6f, 108.79f);

		Scale43 = new Vector2(389.1f, 190.7f);
	}

	public override void CalculateCoordinates()
	{
		_deactivtedCoordinate = _rectTransform.anchoredPosition;
		// Example: anchored Y 0 and height 200 give a rest Y of -50 and an active Y of 201 (200
		// plus threshold 1).
		_deactivtedCoordinate.y -=  _rectTransform.rect.height * 0.25f;
		_activatedCoordinate = new Vector2(_rectTransform.anchoredPosition.x, _rectTransform.anchoredPosition.y + (_rectTransform.rect.height +  _threshold));
	}

	public override void PlayActivateAnimation()
	{
		_rectTransform.DOAnchorPosY(_activatedCoordinate.y,_animationTime);
	}

	public override void PlayDeactivateAnimation()
	{
		_rectTransform.DOAnchorPosY(_deactivtedCoordinate.y,_animationTime);
	}

}
