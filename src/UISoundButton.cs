/*
 * Swaps the sprite on CaseImage between the assigned mute and unmute sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISoundButton : MonoBehaviour
{
	public Image CaseImage;
	public Sprite MuteImage;
	public Sprite UnMuteImage;

	public void SetMuteImage()
	{
		CaseImage.sprite = MuteImage;
	}

	public void SetUnMuteImage()
	{
		CaseImage.sprite = UnMuteImage;
	}
}
