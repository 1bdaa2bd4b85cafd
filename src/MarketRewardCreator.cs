/*
 * Builds analytics containers for the earnings of a market bundle purchase, each tagged with the
 * bundle product id. GetRewardTypeDatas maps every earning through GetDataContainer and keeps only
 * the non-null results. Chest earnings yield null and are dropped. Gold, diamond and token
 * earnings also trigger the matching UserManager "Locally" update.
 */
using System;
using System.Collections.Generic;

public class MarketRewardCreator
{
	private ChestReward marketReward;
	private int bundleProductId;

	public MarketRewardCreator(ChestReward marketReward, int bundleProductId)
	{
		this.marketReward = marketReward;
		this.bundleProductId = bundleProductId;
	}

	public List<DataEventDataContainer> GetRewardTypeDatas ()
	{
		List<DataEventDataContainer> rewardTypeDataContainerList = new List<DataEventDataContainer>();
		// marketReward and its earn list must be non-null, or this throws.
		for(int i = 0; i < marketReward.earn.Count; i++)
		{
			DataEventDataContainer dataContainer = GetDataContainer(marketReward.earn[i]);
			if(dataContainer != null)
			{
				rewardTypeDataContainerList.Add(dataContainer);
			}
		}
		return rewardTypeDataContainerList;
	}

	protected DataEventDataContainer GetDataContainer(Earning earning)
	{
		// The shared fields are set before the type switch, so every kept container carries the
		// bundle id in Property2Value.
		DataEventDataContainer rewardEarnDataContainer = new DataEventDataContainer()
		{
			Group = "reward",
            SubGroup = "productPurchase",
			Property2Type = "bundlePurchase",
			Property2Name = "bundleProductId",
            Property2Value = bundleProductId.ToString()
		};

		// The count is Count times Value. For example, Count 3 and Value 50 give 150, which is
		// both sent to the local update and written to Property1Value.
		int count = earning.Count * earning.Value;

		switch ((RewardType)earning.Type) 
		{
			case RewardType.Chest:
				// Chests make no local update; the null result tells GetRewardTypeDatas to skip
				// this earning.
				rewardEarnDataContainer = null;
				break;
			
			case RewardType.Gold:
				rewardEarnDataContainer.Property1Type = "update";
				rewardEarnDataContainer.Property1Name = "gold";
				UserManager.Instance.UpdateGoldLocally(count);
				break;

			case RewardType.Diamond:
				rewardEarnDataContainer.Property1Type = "update";
				rewardEarnDataContainer.Property1Name = "diamond";
				UserManager.Instance.UpdateDiamondLocally(count);
				break;

			case RewardType.ShoeToken:
				rewardEarnDataContainer.Property1Type = "token";
				rewardEarnDataContainer.Property1Name = "ShoeToken";
				UserManager.Instance.UpdateShoeTokenLocally(count);
				break;

			case RewardType.HookToken:
				rewardEarnDataContainer.Property1Type = "token";
				rewardEarnDataContainer.Property1Name = "HookToken";
				UserManager.Instance.UpdateHookTokenLocally(count);
				break;

			case RewardType.WheelToken:
				rewardEarnDataContainer.Property1Type = "token";
				rewardEarnDataContainer.Property1Name = "WheelToken";
				UserManager.Instance.UpdateWheelTokenLocally(count);
				break;
		}

		// An unknown type keeps the container with only the shared fields and the count set, and
		// makes no local update.
		if(rewardEarnDataContainer != null)
		{
			rewardEarnDataContainer.Property1Value = count.ToString();
		}

		return rewardEarnDataContainer;
	}
}
