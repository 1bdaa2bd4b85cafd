/*
 * One row of the end-of-race ranking list. SetupRankingUI formats the rank, name, time and reward
 * icons and hides the record badge at zero scale. Animate later pops the row in after a delay,
 * plays a sound and then grows the badge.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;
using FunRaceSounds;

public class EndGameRankingUI : MonoBehaviour
{
	public TextMeshProUGUI RankTextContainer;
	public TextMeshProUGUI NameTextContainer;
	public TextMeshProUGUI FinishTimeTextContainer;
	public TextMeshProUGUI RewardsTextContainer;
	public Color PlayerColor;
	public Image NewRecordIcon;
	private List<string> rewardsTextList;

	public void SetupRankingUI(int rank, string name, string finishTime, List<string> rewardString, bool newRecord)
	{
		// Negative ranks mark padding rows and show "-"; others show e.g. "3.".
		string rankStr = (rank<0 ? "-" : rank.ToString()+".");
		RankTextContainer.text = rankStr;

		int nameSize = 10;
		string playerName = name;
		// Names longer than 10 characters are cut to their first 10.
		playerName = ( playerName.Length > nameSize ? playerName.Substring(0, nameSize) : playerName );
		NameTextContainer.text = playerName;

		// The " sec" suffix is added only for real ranks, so blank and padding rows stay empty.
		if(rank > 0)
		{
			FinishTimeTextContainer.text = finishTime+" sec";
		}
		else
		{
			FinishTimeTextContainer.text = finishTime;
		}

		rewardsTextList = rewardString;

		// The text is cleared first because the loop below appends, and a reused row would
		// otherwise keep old icons.
		RewardsTextContainer.text = string.Empty;
		NewRecordIcon.enabled = newRecord;
		// The record badge is enabled but held at zero scale until Animate grows it.
		NewRecordIcon.transform.localScale = Vector3.zero;

		for(int i = 0; i<rewardsTextList.Count; i++)
		{
			RewardsTextContainer.text += rewardsTextList[i];
		}
			
	}

	IEnumerator RewardsWithAnimation()
	{
		for(int i = 0; i<rewardsTextList.Count; i++)
		{
			RewardsTextContainer.text += rewardsTextList[i];
			yield return null;
		}
		rewardsTextList.Clear();
	}

	public void SetControlledPlayerUISettings()
	{
		NameTextContainer.color = PlayerColor;
		RankTextContainer.color = PlayerColor;
		FinishTimeTextContainer.color = PlayerColor;
	}

	public void Animate(float delay)
	{
		transform.localScale = Vector3.zero;
		var seq = DOTween.Sequence();
		seq.AppendInterval(delay);

		// Append returns the sequence itself, so SetEase and OnComplete apply to the whole
		// sequence. The badge therefore grows only after the delay, the row scale and the sound
		// callback have all run.
		seq.Append(transform.DOScale(1, 0.3f)).SetEase(Ease.OutBack).OnComplete(() =>
		{
			NewRecordIcon.transform.DOScale(1, 0.25f).SetEase(Ease.OutBack);
		});
		seq.AppendCallback(() => 
		{
			PlayAnimationSound();
		});

	}
	private void PlayAnimationSound()
	{
		AudioController.Instance.PlaySoundAtCamPos(SoundTypes.popupOpening, 0.35f);
	}
}
