/*
 * Controls the end-of-race rewards screen. When placements arrive, it shows the local player's
 * reward cards on a timed schedule, or a no-rewards message if the list is empty. It then times
 * the screen's buttons after the last card and passes the placements to the ranking panel. Each
 * frame it also blends the canvas scaler between width and height matching by screen aspect.
 */
using UnityEngine;
using TMPro;
using System.Linq;
using DG.Tweening;
using System.Collections.Generic;
using System.Collections;
using FunRaceSounds;
using UnityEngine.UI;

public class EndGameRewardsPanel : PanelManager
{
	public EndGameRewardUIFactory endGameRewardUIFactory;
	public Transform ContentTransform;
	public EndGameRankingPanel endGameRankingPanel;
	public CanvasScaler CanvasScaler;

	public TextMeshProUGUI NoRewardsText;
	public TextMeshProUGUI YourRewardsText;
	public EndGamePanelBackgroundObject endGamePanelBackground;
	public HorizontalLayoutGroup horizontalLayoutGroup;
	public VerticalLayoutGroup verticalLayoutGroup;
	public GameUIManager gameUIManager;

    public override void Init()
	{
		base.Init();
		// Both subscriptions are removed in OnDestroy, so the static events hold no reference
		// after the panel is destroyed.
		EventManager.OnPlacementsSetted += SetPlacements;
		EventManager.OnGameFinished += GameFinished;
		// The ranking panel's Init reads its parent, so these links are set before InitUIObjects.
		endGameRankingPanel.SetParentPanelManager(this);
		endGamePanelBackground.SetParentPanelManager(this);

		InitUIObjects();
		
		SetResolutionSettings();

		// Aspect below 1.35 means a screen close to 4:3, which gets a tighter layout and a smaller
		// heading.
		if(Camera.main.aspect < 1.35f ){
			verticalLayoutGroup.spacing = 40;
			YourRewardsText.fontSize = 46;
		}
	}

	void OnDestroy()
	{
		EventManager.OnPlacementsSetted -= SetPlacements;
		EventManager.OnGameFinished -= GameFinished;
	}

	public override void Activate()
	{
		_canvas.enabled = true;
		
		PlayActivateAnimations();
	}

	IEnumerator DeactivateWithAnimation()
	{
		PlayDeactivateAnimations();
		yield return new WaitForSeconds(_animationTime);
		_canvas.enabled = false;				
	}

	public override void Deactivate()
	{
		StartCoroutine("DeactivateWithAnimation");
	}

	public void SetPlacements(List<Places> placements)
	{

		if(!_canvas.enabled)
			Activate();
		// Reverse changes the caller's list in place. SetupRankingUIs re-sorts it by position
		// anyway.
		placements.Reverse();

		// Stays 0 if the controlled player is missing, so the first entry's rewards would be
		// shown.
		int myPlayerPlacementIndex = 0;

		for(int i = 0; i<placements.Count; i++)
		{
			var o = placements[i];
			if(o.playerid == FunRaceGameController.Instance.ControllingPlayerId)
				myPlayerPlacementIndex = i;
		}

		float maxDelay = 0;
		if(placements[myPlayerPlacementIndex].rewardlist.Count == 0)
		{
			// Which message appears depends on the last choice stored under "LastDecision".
			var lastDecision = PlayerPrefs.GetString("LastDecision");
			if(lastDecision == "PlayAgainSocial")
			{
				NoRewardsText.text = "No rewards in Social Mode!";
			}
			else
			{
				NoRewardsText.text = "No rewards, better luck next time!";
			}
			
			var seq = DOTween.Sequence();
			SpriteUtility.SetOpacity(NoRewardsText, 0);
			seq.AppendInterval(2.8f);
			seq.Append(NoRewardsText.DOFade(1, 0.25f));
		}

		if(placements[myPlayerPlacementIndex].rewardlist.Count == 4)
			horizontalLayoutGroup.spacing = 10;

		for(int i = 0; i<placements[myPlayerPlacementIndex].rewardlist.Count; i++)
		{
			var instance = endGameRewardUIFactory.CreateEndGameRewardUI(placements[myPlayerPlacementIndex].rewardlist[i]);
			instance.transform.SetParent(ContentTransform);
			// Cards start at 2.8 s, 0.75 s apart. With three rewards they appear at 2.8, 3.55 and
			// 4.3 s, maxDelay reaches 2.25 and the buttons animate at 5.25 s.
			instance.Animate(2.8f + i*0.75f);
			maxDelay+=0.75f;
		}

		gameUIManager.AnimateButtons(3 + maxDelay);

		UserManager.Instance.GetUserInfo();
		endGameRankingPanel.SetupRankingUIs(placements);
	}


	public void GameFinished()
	{	
	}

	void Update() 
	{ 
		SetResolutionSettings();
	}
	void SetResolutionSettings()
	{
		float maxScreenAspectRatio = 16f/9f; //16:9
		float minScreenAspectRatio = 4f/3f;  //4:3

		float range = maxScreenAspectRatio - minScreenAspectRatio;


		float distToMax = maxScreenAspectRatio - (Screen.width )/(float)Screen.height;

		// Mathf.Lerp clamps its factor to 0..1. At 16:9 the result is 1 (match height), at 4:3 it
		// is 0 (match width), and wider screens stay at 1. For example, aspect 1.5 gives 0.2778 /
		// 0.4444 = 0.625, so the match value is 0.375.
		float mixRatio = Mathf.Lerp(1, 0, distToMax/range);

		CanvasScaler.matchWidthOrHeight = mixRatio;

	}
}
