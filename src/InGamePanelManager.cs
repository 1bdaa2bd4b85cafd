/*
 * Manages the in-race HUD. On screens wider than 2.16:1 it pushes each in-game button 75 units
 * further toward its own side. It can hide those buttons and shows a pulsing "waiting for others"
 * text after a 2-second delay.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InGamePanelManager : PanelManager
{
	public List<GameObject> IngameButtons;
	public GameObject WaitingForOthersText;

	public override void Init()
    {
        base.Init();
        InitUIObjects();
		if(Camera.main.aspect > 2.16f ){
			foreach(var button in IngameButtons)
			{
				var rect = button.GetComponent<RectTransform>();
				// Buttons right of the anchor move right and the others move left, so both groups
				// spread toward the screen edges.
				if(rect.anchoredPosition.x > 0)
				{
					rect.anchoredPosition = rect.anchoredPosition + new Vector2(75,0); 
				}
				else{
					rect.anchoredPosition = rect.anchoredPosition - new Vector2(75,0); 
				}
			}
		}

    }
    
	public override void Deactivate()
	{
		// Stopping by name works because the coroutine was started by name, and it cancels a
		// delayed text reveal that has not fired yet.
		StopCoroutine("EnableWaitingTextWithAnimation");
		_canvas.enabled = false;	
	}
	public void DisableButtons()
	{
		foreach(var btn in IngameButtons)
		{
			btn.SetActive(false);
		}
	}

	
	public void EnableWaitingForOthersText()
	{
		StartCoroutine("EnableWaitingTextWithAnimation");
	}
	
	public void DisableWaitingForOthersText()
	{
		WaitingForOthersText.SetActive(false);
	}

 	IEnumerator EnableWaitingTextWithAnimation()
	{
		yield return new WaitForSeconds(2);
		WaitingForOthersText.SetActive(true);
		// Pulses between the current scale and 1.2 forever (-1 loops, yoyo), one second each way.
		WaitingForOthersText.transform.DOScale(1.2f, 1).SetEase(Ease.OutSine).SetLoops(-1, LoopType.Yoyo);
		
	}
}
