/*
 * Builds reward analytics containers for an opened chest. It sets the base creator's reward, id
 * and a fixed "chest" source. Each earning is turned into a container by the base class; null
 * results are skipped, and the rest are stamped with the opened chest id and the chest type.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChestRewardDataCreator : RewardDataCreator
{
	private string chestType;

	public ChestRewardDataCreator(ChestReward rewards, int chestId, string chestType)
	{
		chestReward = rewards;
		id = chestId;
		this.chestType = chestType;
		source = "chest";
	}

	public override List<RewardTypeDataContainer> GetRewardTypeData()
	{
		List<RewardTypeDataContainer> list = new List<RewardTypeDataContainer>();
		for (int i = 0; i < chestReward.earn.Count; i++)
		{
			RewardTypeDataContainer rewardTypeDataContainer = GetRewardTypeDataContainer(chestReward.earn[i]);
			if (rewardTypeDataContainer != null)
			{
				rewardTypeDataContainer.SetOpenendChestId(id);
				rewardTypeDataContainer.SetChestType(chestType);
				list.Add(rewardTypeDataContainer);
			}
		}
		return list;
	}
}
