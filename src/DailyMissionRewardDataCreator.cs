/*
 * Builds reward analytics containers for a completed daily mission, with source "dailyMission".
 * Each earning's base container is stamped with the mission id and added, so the list matches
 * chestReward.earn one for one and in order.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyMissionRewardDataCreator : RewardDataCreator
{
	public DailyMissionRewardDataCreator(ChestReward rewards, int missionId)
	{
		chestReward = rewards;
		id = missionId;
		source = "dailyMission";
	}

	public override List<RewardTypeDataContainer> GetRewardTypeData()
	{
		List<RewardTypeDataContainer> list = new List<RewardTypeDataContainer>();
		for (int i = 0; i < chestReward.earn.Count; i++)
		{
			RewardTypeDataContainer rewardTypeDataContainer = GetRewardTypeDataContainer(chestReward.earn[i]);
			rewardTypeDataContainer.SetMissionId(id);
			list.Add(rewardTypeDataContainer);
		}
		return list;
	}
}
