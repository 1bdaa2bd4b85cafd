using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps searching opponent animation progress while waiting opponent and also stops animation.
/// </summary>
public class SearchingOpponentAnimation : MonoBehaviour
{
	public RectTransform _currentQuestionMark;	//fixed question mark image, it changes its position to other question mark image when it reach specific point.
	public RectTransform _mirrorQuestionMark;	//the question mark which comes up from front while current question mark is moving.

	private Canvas _canvas;
	private RectTransform _rectTransform;
	private Vector3 _animationSpeed;
	private Vector3 _upperLimit;
	private Vector3 _downLimit;

	public void Init()
	{
		_canvas = GetComponent<Canvas>();

		_rectTransform = GetComponent<RectTransform>();

		CalculateLimits();

		// Moves 1500 units per second downward, scaled by frame deltaTime.
		_animationSpeed = new Vector3(0, 1500f, 0);
	}

	/// <summary>
	/// Calculates up and down limits for question marks vertical movement.
	/// </summary>
	private void CalculateLimits()
	{
		// The limits are one panel height above and below the center, so each mark travels two
		// heights.
		_upperLimit = new Vector3(0, _rectTransform.sizeDelta.y, 0);

		_downLimit = new Vector3(0, -_rectTransform.sizeDelta.y, 0); ;
	}

	public void StartSearchingAnimation()
	{
		StopCoroutine("StopAnim");
		StopCoroutine("StartAnimation");
		StartCoroutine("StartAnimation");
	}

	private IEnumerator StartAnimation()
	{
		// Real-time waits keep ticking when timeScale is 0, but the step uses Time.deltaTime.
		var wait = new WaitForSecondsRealtime(0.01f);
		while (true)
		{
			MoveQuestionMarks();
			yield return wait;
		}
	}

	/// <summary>
	/// Moves question marks to downward and when current question mark reaches specific point, set question marks
	/// positions to their up position and change question marks.
	/// </summary>
	private void MoveQuestionMarks()
	{
		// When the leading mark passes the bottom limit it jumps to the top and the two marks
		// swap, so the loop has no seam.
		if (_currentQuestionMark.localPosition.y <= _downLimit.y)
		{
			_currentQuestionMark.localPosition = _upperLimit;

			var tempRect = _currentQuestionMark;
			_currentQuestionMark = _mirrorQuestionMark;
			_mirrorQuestionMark = tempRect;
		}

		_currentQuestionMark.localPosition -= _animationSpeed * Time.deltaTime;
		// The mirror is always one height above the leader, so one mark fills the gap the other
		// leaves.
		_mirrorQuestionMark.localPosition = _currentQuestionMark.localPosition + _upperLimit;
	}

	public void StopAnimation()
	{
		StopCoroutine("StopAnim");
		StopCoroutine("StartAnimation");
		// StartCoroutine fails on an inactive object, so the finishing slide is skipped while it
		// is hidden.
		if (gameObject.activeSelf)
		{
			StartCoroutine("StopAnim");
		}
	}

	private IEnumerator StopAnim()
	{
		var wait = new WaitForSecondsRealtime(0.01f);
		bool isStopped = false;
		while (!isStopped)
		{
			_currentQuestionMark.localPosition -= _animationSpeed * Time.deltaTime;
			_mirrorQuestionMark.localPosition = _currentQuestionMark.localPosition + _upperLimit;

			if (_currentQuestionMark.localPosition.y <= _downLimit.y)
			{
				// The loop ends with one mark at the center and the other above it, ready for the
				// next start.
				_currentQuestionMark.localPosition = _upperLimit;

				_mirrorQuestionMark.localPosition = new Vector3(0, 0, 0);

				var tempRect = _currentQuestionMark;
				_currentQuestionMark = _mirrorQuestionMark;
				_mirrorQuestionMark = tempRect;

				isStopped = true;
			}

			yield return wait;
		}
	}

	/// <summary>
	/// Activates searching UI canvas.
	/// </summary>
	public void Activate()
	{
		_canvas.enabled = true;
	}

	/// <summary>
	/// Deactivates searching UI canvas.
	/// </summary>
	public void Deactivate()
	{
		_canvas.enabled = false;
	}
}
