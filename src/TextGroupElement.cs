/*
 * Caches the TextMeshProUGUI component on this object.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public abstract class TextGroupElement : MonoBehaviour
{
	protected TextMeshProUGUI text;

	public void Init()
	{
		text = GetComponent<TextMeshProUGUI>();
	}
}
