/*
 * Animates a ramp that rises 0.76 units and tilts to -30.52 degrees over 0.3 s, holds, then eases
 * back. It also reports the ramp's launch direction.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class VehicleRampView : MonoBehaviour
{
	private Transform _transform;

	public Transform StartPoint;

	public Transform EndPoint;

	public void PlayAnimation()
	{
		if (_transform == null)
		{
			_transform = GetComponent<Transform>();
		}
		StartCoroutine(Play());
	}

	private IEnumerator Play()
	{
		float endPosition = _transform.position.y + 0.76f;
		float startPosition = _transform.position.y;
		_transform.DOLocalMoveY(endPosition, 0.3f);
		_transform.DORotate(new Vector3(0f, 0f, -30.52f), 0.3f);
		// The wait counts from when the tweens start, so the raised pose holds for about 0.2 s.
		yield return new WaitForSeconds(0.5f);
		_transform.DOLocalMoveY(startPosition, 0.3f);
		_transform.DORotate(new Vector3(0f, 0f, 0f), 0.3f);
	}

	public Vector2 GetDirection()
	{
		// Unit vector pointing from StartPoint toward EndPoint.
		return (EndPoint.position - StartPoint.position).normalized;
	}
}
