/*
 * Slides an underlay image in behind the characters panel or out of view, using DOTween on the
 * transform's local x. CalculatePositions sets the two targets from the orthographic camera. The
 * panel target is minus half the visible world width; with orthographicSize 5 and aspect 16/9 that
 * is about -8.89. The off-screen target is a fixed -20. Sliding out deactivates the object when
 * the tween completes.
 */
using DG.Tweening;
using UnityEngine;

public class UnderlayImage : SlideableObject
{
	private float _outOfScreenPosX;

	private float _charactersPanelPositionX;

	public override void Init()
	{
		base.Init();
		CalculatePositions();
	}

	public override void CalculatePositions()
	{
		Camera main = Camera.main;
		float worldHeight = 2f * main.orthographicSize;
		float worldWidth = worldHeight * main.aspect;
		_outOfScreenPosX = -20f;
		_charactersPanelPositionX = (0f - worldWidth) / 2f;
	}

	/// <summary>
	/// The object is activated first so the tween is visible. Menus other than characters and none
	/// only activate it and start no movement.
	/// </summary>
	public override void StartSlide(EMenu menu)
	{
		base.gameObject.SetActive(true);
		switch (menu)
		{
		case EMenu.characters:
			_transform.DOLocalMoveX(_charactersPanelPositionX, _animationTime);
			break;
		case EMenu.none:
			_transform.DOLocalMoveX(_outOfScreenPosX, _animationTime).OnComplete(FinishMovement);
			break;
		}
	}

	public void FinishMovement()
	{
		base.gameObject.SetActive(false);
	}

	public override void Slide(EMenu menu)
	{
		base.gameObject.SetActive(true);
		base.Slide(menu);
	}
}
