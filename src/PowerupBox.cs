/*
 * Collectible power-up box whose first child bobs up and down without end; when collected, the
 * child shrinks, the collider is off for 3 s, then the child grows back and the collider returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using FunRaceSounds;

public class PowerupBox : MonoBehaviour
{
	public Animator PowerUpBoxAnimator;
	public int PowerupBoxID;
	public Vector2 Position;
	protected Transform Visual;
	private Vector2 tempScale;

	private bool _isVisible = true;

	private void Start()
	{
		// Expects the visual as the first child; tempScale keeps its scale for the grow-back.
		Visual = transform.GetChild(0);
		tempScale = Visual.transform.localScale;

		// Updown animation
		float movePosY = (Visual.position.y) + 0.2f;
		// A loop count of -1 with Yoyo moves the visual up 0.2 units over 1 s and back, endlessly.
		TweenParams tweenParams = new TweenParams().SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
		Visual.DOMoveY(movePosY, 1f).SetAs(tweenParams);
	}

	public void PlayCollectedAnimation ()
	{
		StartCoroutine("StartCollectionCoolDown");
	}

	IEnumerator StartCollectionCoolDown()
	{
		// Timeline: the 0.5 s shrink runs inside the 2.5 s wait, then a 0.5 s grow, and the
		// collider comes back after 3 s in all.
		GetComponent<BoxCollider2D> ().enabled = false;
		Visual.DOScale (0, 0.5f).SetEase (Ease.InOutCirc);
		yield return new WaitForSeconds (2.5f);
		Visual.DOScale (tempScale, 0.5f).SetEase (Ease.InOutCirc);
		yield return new WaitForSeconds (0.5f);
		GetComponent<BoxCollider2D>().enabled = true;
	}
}
