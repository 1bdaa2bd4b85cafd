/*
 * Shows the end-of-race rank banner. It picks the title sprite for the given rank, shows the crown
 * only for first place, then plays a one-second reveal sequence.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class EndGameRankTitle : MonoBehaviour
{
	public Image titleImage;
	public Image titleBg;
	public Image crown;

	public Sprite[] rankTitles;
	
	public void SetRankingTitle(int rank)
	{
		// Rank is 1-based, so rank 1 uses element 0. The sprite array needs at least rank entries.
		titleImage.sprite = rankTitles[rank-1];

		if(rank == 1)
			crown.enabled = true;
		else
			crown.enabled = false;
		
		Animate();
	}
	private void Animate()
	{
		titleImage.transform.localScale = Vector3.zero;
		titleBg.transform.localScale = Vector3.zero;
		
		// The crown's resting position is saved before it is pushed 100 units down, so the tween
		// can bring it back there.
		var startCrownPos = crown.transform.localPosition;
		crown.transform.localPosition = crown.transform.localPosition - new Vector3(0, 100, 0);
		
		SpriteUtility.SetOpacity(crown, 0);
		
		// Timeline: 0.5 s wait, then title and background grow together from zero over 0.3 s with
		// overshoot, then the crown fades in and rises over 0.2 s, 1.0 s in all.
		var sequence = DOTween.Sequence();
		sequence.AppendInterval(0.5f);
		

		sequence.Append(titleImage.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack));
		
		sequence.Join(titleBg.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack));

		sequence.Append(crown.DOFade(1, 0.2f));
		sequence.Join(crown.transform.DOLocalMoveY(startCrownPos.y, 0.2f));

	}


}
