/*
 * Two subclasses of DataEventDataContainer fill its generic Group, SubGroup and Property1–4
 * Type/Name/Value slots. RaceTypeDataContainer collects one race's mode, map, finish type, final
 * rank, human and AI counts, and ranking changes. RewardTypeDataContainer collects one reward's
 * source, kind, name, count and origin. Each setter writes a single slot, so the caller picks
 * which setters to call, and where several setters share a slot the last call wins.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RaceTypeDataContainer : DataEventDataContainer
{
	/// <summary>
	/// Counter kept on this instance; SetRankChangeCount adds one and copies the new value to
	/// Property4Name.
	/// </summary>
	private int rankingChangesCountData;

	public RaceTypeDataContainer()
	{
		// Runs before the fixed labels below are assigned, so those labels are not overwritten by
		// the reset.
		ResetFields();
		rankingChangesCountData = 0;

		Property2Type = "ranking";
		Property4Type = "rankingChanges";
		// Starts as "0" and changes to "1" only through SetPlayerHasFirstRank.
		Property4Value = "0";
	}

	public void SetRaceType(string gameId)
	{
		// Takes the first three characters, so "sc_12" gives socialRace and "ab12" gives
		// normalRace. A null id or one shorter than three characters throws.
		string raceType = gameId.Substring(0, 3);

		if(raceType.Equals("sc_"))
		{
			Group = "socialRace";
		}
		else
		{
			Group = "normalRace";
		}
	}

	public void SetMatchId(string gameId)
	{
		SubGroup = gameId;
	}

	public void SetModeName(int gameType)
	{
		string playModeName = string.Empty;
		// An int that matches none of Run, Rope or Car leaves Property1Type as an empty string.
		switch((GameType)gameType)
		{
			case GameType.Run:
				playModeName = "run";
				break;
			case GameType.Rope:
				playModeName = "rope";
				break;
			case GameType.Car:
				playModeName = "car";
				break;
		}

		Property1Type = playModeName;
	}

	public void SetMapId(string gameMap)
	{
		Property1Name = gameMap;
	}

	public void SetPlayerEndRaceRanking()
	{
		// Reads the controlling player's Rank at the moment of the call.
		Property2Value = FunRaceGameController.Instance.GetControllingPlayer().Rank.ToString();
	}

	public void SetUserInfoInRace()
	{
		List<BasePlayer> players = FunRaceGameController.Instance.players;
		int playerCount = 0;
		int AICount = 0;

		// Humans go to Property3Name and AI players to Property3Value. For example, 5 players with
		// 2 AI give "3" and "2".
		for(int i = 0; i < players.Count; i++)
		{
			if(!players[i].isAIPlayer)
			{
				playerCount++;
				continue;
			}
			AICount++;
		}

		Property3Name = playerCount.ToString();
		Property3Value = AICount.ToString();
	}

	public void SetFinishType(string finishType)
	{
		Property1Value = finishType;
	}

	public void SetRankChangeCount()
	{
		// Each call adds one, so the third call writes "3".
		rankingChangesCountData++;
		Property4Name = rankingChangesCountData.ToString();
	}

	public void SetPlayerHasFirstRank()
	{
		Property4Value = "1";
	}
}

/// <summary>
/// Property1Name is shared by SetChestId, SetTokenName and SetHeader. Property2Name is shared by
/// SetModeId and SetChestType. Property2Value is shared by SetRanking, SetMissionId and
/// SetOpenendChestId.
/// </summary>
public class RewardTypeDataContainer : DataEventDataContainer
{
	/// <summary>
	/// Unlike the race container, this constructor does not call ResetFields.
	/// </summary>
	public RewardTypeDataContainer() : base()
	{
		Group = "reward";
	}

	public void SetRewardSource(string rewardSource)
	{
		SubGroup = rewardSource;
	}

	public void SetRewardType(string rewardType)
	{
		Property1Type = rewardType;
	}

	public void SetChestId(string chestId)
	{
		Property1Name = chestId;
	}

	public void SetTokenName(string tokenName)
	{
		Property1Name = tokenName;
	}

	public void SetHeader(string header)
	{
		Property1Name = header;
	}

	public void SetCount(int count)
	{
		Property1Value = count.ToString();
	}

	public void SetSourceHeader(string header)
	{
		Property2Type = header;
	}

	public void SetModeId(string modeId)
	{
		Property2Name = modeId;
	}

	public void SetChestType(string chestType)
	{
		Property2Name = chestType;
	}

	public void SetRanking(int ranking)
	{
		Property2Value = ranking.ToString();
	}

	public void SetMissionId(int missionId)
	{
		Property2Value = missionId.ToString();
	}

	public void SetOpenendChestId(int openedChestId)
	{
		Property2Value = openedChestId.ToString();
	}
}
