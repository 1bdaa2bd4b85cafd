/*
 * On near-4:3 screens (aspect below 1.35), shrinks the object once to 85% of its scale at Awake.
 */
using UnityEngine;

public class InfoPanelScaler : MonoBehaviour
{
	void Awake()
	{
		if(Camera.main.aspect < 1.35f ){
			transform.localScale = transform.localScale * 0.85f;
		}

	}
}
