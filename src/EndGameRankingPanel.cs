/*
 * Fills the end-of-race ranking list and slides it in from the left. SetupRankingUIs sorts the
 * placements, creates one row per placement through the factory and fills it with the nickname,
 * time and reward icons. It also stores a new personal best for the local player. For that
 * player's row it highlights the row, shows the rank title, stops the race music and schedules
 * result music and the rate prompt. Blank rows pad the list to four. SetParentPanelManager must be
 * called before Init, because Init reads the parent's canvas size.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using FunRaceSounds;
using GooglePlayGames;
using DG.Tweening;


public class EndGameRankingPanel :  UIObject
{

	public EndGameRankingUIFactory rankingUIFactory;
	public EndGameRankTitle EndGameRankingTitle;
	public Transform ContentTransform;

	protected PanelManager parentPanelManager;
	public AudioSource InGameMusicSource;
	public override void Init()
	{
		base.Init();
		var canvasSize =  parentPanelManager.GetCanvasSize();
		CalculateSize(canvasSize);
		CalculateCoordinates(canvasSize);
		_animationTime = 0.4f;
	}

	public override void SetParentPanelManager(PanelManager manager)
	{
		parentPanelManager = manager;
	}

	public override void CalculateSize(Vector2 screenSize)
	{
	}

	public override void CalculateCoordinates(Vector2 screenSize)
	{
		_activatedCoordinate = new Vector2(_rectTransform.anchoredPosition.x, 0);
		// Parks the panel fully off the left edge with a 10-unit gap. For example, canvas width
		// 1920 and panel width 800 give x = -960 - 400 - 10 = -1370.
		_deactivtedCoordinate = new Vector2(-screenSize.x/2 - _rectTransform.sizeDelta.x/2 - 10, 0);
		SetAnchoredPosition(_deactivtedCoordinate);
	}

	public override void PlayActivateAnimation()
	{
		_rectTransform.DOAnchorPos(_activatedCoordinate,_animationTime);
	}

	public override void PlayDeactivateAnimation()
	{
		// Hiding snaps back off-screen without a tween, while showing tweens over the 0.4 s set in
		// Init.
		SetAnchoredPosition(_deactivtedCoordinate);
	}


	/// <summary>
	/// Linear scan of the lobby list by player ID; an ID not found in the lobby counts as a human
	/// player.
	/// </summary>
	private bool PlayerIsBot(int playerid)
	{
		for(int i = 0; i<RoomManager.instance.playersInLobby.Count; i++)
		{
			if(RoomManager.instance.playersInLobby[i].GetPlayerID() == playerid)
			{
				return RoomManager.instance.playersInLobby[i].IsBotPlayer();
			}
		}
		return false;
	}

	private List<Places> GetPlacementsOrdered(List<Places> placement)
	{
		var placementsOrdered = placement;

		return placementsOrdered;
	}

	public void SetupRankingUIs(List<Places> placements)
	{

		var players = FunRaceGameController.Instance.players;

		// Sorting on position < 0 puts valid positions first (false orders before true), then
		// ascending position. For example, positions -1, 3, 1 become 1, 3, -1.
		placements = placements
			.OrderBy(o => o.position < 0)
			.ThenBy(o => o.position)
			.ToList();

		for(int i = 0; i<placements.Count; i++)
		{
			var player = FunRaceGameController.Instance.GetPlayerWithID(placements[i].playerid);
			var index = i;
			var playerPlayerRankingUIInstance = rankingUIFactory.GetPlayerRankingUI();
			playerPlayerRankingUIInstance.transform.SetParent(ContentTransform);
		
			float time = placements[index].time;
			var list = placements[index].rewardlist;
			var rewardsString = RankToRewardString(list, PlayerIsBot(player.playerID), placements[index].position);
			// The record key combines the game type and the level's weather, so each mode and
			// weather pair keeps its own best time.
			var recordName = "Record"+(Singleton<SocketTCP>.Instance.gameType.ToString())+FunRaceGameController.Instance.LevelBuilder.TerrainDataContainer.Weather.ToString();
			// Only the locally controlled player can set a record. A lower time wins, and it is
			// written and saved to PlayerPrefs at once.
			bool newRecord = player.controlling && IsNewRecord(recordName, placements[index].time);
			if(newRecord)
			{
				PlayerPrefs.SetFloat(recordName, placements[index].time);
				PlayerPrefs.Save();
			}
			
			playerPlayerRankingUIInstance.SetupRankingUI(
				placements[index].position,
				player.Nickname,
				placements[index].time.ToString("###.#"),
				rewardsString,
				newRecord
			);
			// For a disconnected player, the row is filled a second time, replacing the time with
			// red "Disconnected" and clearing the rewards and record icon.
			if(player.isDisconnected)
				playerPlayerRankingUIInstance.SetupRankingUI(
					placements[index].position,
					player.Nickname,
					"<color=red>Disconnected</color>",
					new List<string>(),
					false
				);
			// Rows pop in one after another: the first at 3 s, the second at 3.9 s, and so on.
			playerPlayerRankingUIInstance.Animate(3 + (i*0.9f));

			if(player.playerID == FunRaceGameController.Instance.ControllingPlayerId)
			{
				playerPlayerRankingUIInstance.SetControlledPlayerUISettings();
				// The title sprite array is 1-based by rank, so non-positive positions skip the
				// title.
				if(placements[index].position > 0)
					EndGameRankingTitle.SetRankingTitle(placements[index].position);
				InGameMusicSource.Stop();
			
				if(placements[index].position == 1)
					StartCoroutine("ShowRateBox");
				if(placements[index].position == 1)
					StartCoroutine(this.PlayDelayedMusic(placements[index].position, player.objectTransform.position));
				else if(placements[index].position == 2 || placements[index].position == 3)
					StartCoroutine(this.PlayDelayedMusic(placements[index].position, player.objectTransform.position));
				else if(placements[index].position == 4)
					StartCoroutine(this.PlayDelayedMusic(placements[index].position, player.objectTransform.position));
			}
		}

		// Pads the list with empty rows up to four, which display "-" as their rank. For example,
		// two players give two blank rows.
		for(int i = players.Count; i<4; i++)
		{
			var playerPlayerRankingUIInstance = rankingUIFactory.GetPlayerRankingUI();
			playerPlayerRankingUIInstance.transform.SetParent(ContentTransform);
			playerPlayerRankingUIInstance.SetupRankingUI(-1 , string.Empty, string.Empty, new List<string>(), false);
		}

	}

	IEnumerator ShowRateBox()
	{
		yield return new WaitForSeconds(2.5f);
		// The rate prompt waits 2.5 s and then appears only once every tutorial module is
		// completed.
		if(UserDataManager.Instance.userData.GetAllTutorialModulesCompleted())
			PaperPlaneTools.RateBox.Instance.Show();
	}

	IEnumerator PlayDelayedMusic(int placement, Vector3 position)
	{
		
		yield return new WaitForSeconds(0.35f);
		var pos = position;
		// Places 1 to 4 each get a result track after a 0.35 s delay (first place at 0.85 volume);
		// any other position plays nothing.
		if(placement == 1)
			AudioController.Instance.PlaySoundWithVolume(SoundTypes.firstPlaceMusic, pos, 0.85f);
		else if(placement == 2 || placement == 3)
			AudioController.Instance.PlaySound(SoundTypes.secondPlaceMusic, pos);
		else if(placement == 4)
			AudioController.Instance.PlaySound(SoundTypes.lastPlaceMusic, pos);
	}

	/// <summary>
	/// Builds the icon strings shown in a row's rewards column. Humans get one string per reward
	/// item, in order. Bots get rewards generated from their rank and the current game type.
	/// </summary>
	private List<string> RankToRewardString(List<RewardItem> rewards, bool isAI, int rank = 1)
	{
		List<string> rewardStrings = new List<string>();


		if(!isAI){
			for (int i = 0; i < rewards.Count; i++)
			{
				var rewardString = string.Empty;
				var reward = rewards[i];
				switch(reward.itemtype)
				{
					case((int)RewardType.Chest):
						EChestType eChestType = EChestType.bronze;
						// A chest item ID of 0 picks a random chest; Random.Range with ints
						// excludes 3, so enum values 0 to 2. A negative ID keeps bronze.
						if(reward.itemid == 0)
						{
							eChestType = (EChestType)UnityEngine.Random.Range( 0 , 3);
						}
						else if(reward.itemid > 0)
						{
							var chestString = ChestManager.Instance.GetChestImageName(reward.itemid);
							// Known chest image names map to their chest tier; any other name
							// falls back to bronze.
							switch(chestString)
							{
								case("wood_chest"):
									eChestType = EChestType.bronze;
								break;

								case("silver_chest"):
									eChestType = EChestType.silver;
								break;
								
								case("gold_chest"):
									eChestType = EChestType.gold;
								break;

								default:
									eChestType = EChestType.bronze;
								break;
							}
						}
						rewardString = TextIconConverter.EChestTypeToString(eChestType);
					break;

					case((int)RewardType.Gold):
						rewardString = 	TextIconConverter.EarningTypeToString(EarningType.gold);
					break;

					case((int)RewardType.Diamond):
						rewardString = 	TextIconConverter.EarningTypeToString(EarningType.diamond);;
					break;

					case((int)RewardType.RunToken):
						rewardString = 	TextIconConverter.EarningTypeToString(EarningType.runToken);;
					break;

					case((int)RewardType.RopeToken):
						rewardString = 	TextIconConverter.EarningTypeToString(EarningType.ropeToken);;
					break;

					case((int)RewardType.CarToken):
						rewardString = 	TextIconConverter.EarningTypeToString(EarningType.carToken);
					break;
				}
				// An item type with no matching case still adds an empty string, so the list stays
				// one entry per reward.
				rewardStrings.Add(rewardString);
			}
		}
		else{
			EarningType tokenType = EarningType.runToken;
			switch(Singleton<SocketTCP>.Instance.gameType)
			{
				case(GameType.Car):
					tokenType = EarningType.carToken;
				break;

				case(GameType.Run):
					tokenType = EarningType.runToken;
				break;

				case(GameType.Rope):
					tokenType = EarningType.ropeToken;
				break;
			}
			var tokenStr = TextIconConverter.EarningTypeToString(tokenType);
			// Bot rewards by rank: 1st gets a random chest, the mode token and gold; 2nd gets the
			// token and gold; 3rd gets the token; everyone else gets nothing.
			switch(rank)
			{
				case(1):
					EChestType eChestType = (EChestType)UnityEngine.Random.Range( 0 , 3);
					rewardStrings.Add(TextIconConverter.EChestTypeToString(eChestType));
					rewardStrings.Add(tokenStr);
					rewardStrings.Add(TextIconConverter.EarningTypeToString(EarningType.gold));
				break;

				case(2):
					rewardStrings.Add(tokenStr);
					rewardStrings.Add(TextIconConverter.EarningTypeToString(EarningType.gold));
				break;

				case(3):
					rewardStrings.Add(tokenStr);
				break;

				default:
					rewardStrings = new List<string>();
				break;
			}
		}
		
		return rewardStrings;
	}

	private int GetPlacementIndex(int playerID, List<Places> placements)
	{
		for(int i = 0; i<placements.Count; i++)
		{
			if(playerID == placements[i].playerid)return i;
		}
		return -1;
	}
	private int GetPlayerIndex(int playerID, List<Places> placements)
	{
		for(int i = 0; i<placements.Count; i++)
		{
			if(playerID == placements[i].playerid)return i;
		}
		return -1;
	}

	private bool IsNewRecord(string recordName, float time)
	{
		if(!PlayerPrefs.HasKey(recordName))return true;
		else{
			float record = PlayerPrefs.GetFloat(recordName);
			return record > time;
		} 
	}


}
