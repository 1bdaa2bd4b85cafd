/*
 * Abstract base for reward-to-analytics creators. Subclasses set the protected fields and
 * implement GetRewardTypeData. The shared helper maps one Earning to a RewardTypeDataContainer and
 * pushes the matching UserManager local update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class RewardDataCreator 
{
	protected ChestReward chestReward;
	protected string source;
	protected int id;
	protected string whereComesFrom;

	public abstract List<RewardTypeDataContainer> GetRewardTypeData();

	/// <summary>
	/// source must be set before the call, since it fills both SubGroup and Property2Type. The
	/// count is Count times Value. A chest returns null before any update is made, so callers have
	/// to skip nulls.
	/// </summary>
	protected RewardTypeDataContainer GetRewardTypeDataContainer (Earning earning)
	{
		RewardTypeDataContainer rewardEarnDataContainer = new RewardTypeDataContainer();

		rewardEarnDataContainer.SetRewardSource(source);
		rewardEarnDataContainer.SetSourceHeader(source);

		// These stay empty strings for an unknown type, and that container is still returned.
		string rewardType = string.Empty;
		string header = string.Empty;
		int count = earning.Count * earning.Value;

		switch ((RewardType)earning.Type) 
		{
			case RewardType.Chest:
				return null;
			
			case RewardType.Gold:
				rewardType = "update";
				header = "gold";
				UserManager.Instance.UpdateGoldLocally(count);
				break;

			case RewardType.Diamond:
				rewardType = "update";
				header = "diamond";
				UserManager.Instance.UpdateDiamondLocally(count);
				break;

			case RewardType.ShoeToken:
				rewardType = "token";
				header = "ShoeToken";
				UserManager.Instance.UpdateShoeTokenLocally(count);
				break;

			case RewardType.HookToken:
				rewardType = "token";
				header = "HookToken";
				UserManager.Instance.UpdateHookTokenLocally(count);
				break;

			case RewardType.WheelToken:
				rewardType = "token";
				header = "WheelToken";
				UserManager.Instance.UpdateWheelTokenLocally(count);
				break;
		}

		rewardEarnDataContainer.SetRewardType(rewardType);
		rewardEarnDataContainer.SetHeader(header);
		rewardEarnDataContainer.SetCount(count);

		return rewardEarnDataContainer;
	}
}
