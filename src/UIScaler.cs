/*
 * Switches the listed UI objects to their 4:3 layout when the camera aspect, rounded to three
 * decimals, is below 1.7. For example, 4:3 (1.333) and 16:10 (1.6) switch, but 16:9 (1.778) keeps
 * the default layout.
 */
using System;
using UnityEngine;

public class UIScaler : MonoBehaviour
{
	public UIObject[] ScaleableUIObjects;

	public void Init()
	{
		ChangeScaleThroughRatio();
	}

	private void ChangeScaleThroughRatio()
	{
		float aspectRatio = CameraManager.Instance.GetAspectRatio();
		double roundedAspectRatio = Math.Round(aspectRatio, 3);
		if (roundedAspectRatio < 1.7)
		{
			for (int i = 0; i < ScaleableUIObjects.Length; i++)
			{
				ScaleableUIObjects[i].ChangeRatioTo43();
			}
		}
	}
}
