/*
 * Turns a race's end-of-game reward items into one RewardTypeDataContainer per item, tagged with
 * the source "play", the mode id and the controlling player's rank. For gold, diamonds and the
 * three token kinds it also calls the matching UserManager "Locally" method, which raises a count
 * data event. Chests are only described and get no local update.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndGameRewardDataCreator
{
	/// <summary>
	/// The caller's list is stored by reference, so changes the caller makes before
	/// GetRewardTypeData runs are seen.
	/// </summary>
	private List<RewardItem> rewardItemList;
	private string source;
	private string modeId;

	public EndGameRewardDataCreator(List<RewardItem> rewardItems, string modeId)
	{
		rewardItemList = rewardItems;
		source = "play";
		this.modeId = modeId;
	}

	/// <summary>
	/// Each call builds new containers and calls the UserManager updates again, so calling it twice
	/// raises the count events twice.
	/// </summary>
	public List<RewardTypeDataContainer> GetRewardTypeData ()
	{
		List<RewardTypeDataContainer> rewardTypeDataContainerList = new List<RewardTypeDataContainer>();
		for(int i = 0; i < rewardItemList.Count; i++)
		{
			RewardTypeDataContainer rewardEarnDataContainer = new RewardTypeDataContainer();

			//set source
			rewardEarnDataContainer.SetRewardSource(source);

			int count = rewardItemList [i].itemid * rewardItemList[i].itemcount;

			// An itemtype that matches no case still produces a container, with the reward type
			// and header left unset and only the count, source, mode and ranking filled.
			switch ((RewardType)rewardItemList [i].itemtype) 
			{
				case RewardType.Chest:
					rewardEarnDataContainer.SetRewardType("chest");
					rewardEarnDataContainer.SetChestId(rewardItemList[i].itemid.ToString());
					// For a chest the count is itemcount alone, replacing the value computed
					// above.
					count = rewardItemList[i].itemcount;
					break;
				
				case RewardType.Gold:
					rewardEarnDataContainer.SetRewardType("update");
					rewardEarnDataContainer.SetHeader("gold");
					UserManager.Instance.UpdateGoldLocally(count);
					break;

				case RewardType.Diamond:
					rewardEarnDataContainer.SetRewardType("update");
					rewardEarnDataContainer.SetHeader("diamond");
					UserManager.Instance.UpdateDiamondLocally(count);
					break;

				case RewardType.ShoeToken:
					rewardEarnDataContainer.SetRewardType("token");
					rewardEarnDataContainer.SetTokenName("ShoeToken");
					UserManager.Instance.UpdateShoeTokenLocally(count);
					break;

				case RewardType.HookToken:
					rewardEarnDataContainer.SetRewardType("token");
					rewardEarnDataContainer.SetTokenName("HookToken");
					UserManager.Instance.UpdateHookTokenLocally(count);
					break;

				case RewardType.WheelToken:
					rewardEarnDataContainer.SetRewardType("token");
					rewardEarnDataContainer.SetTokenName("WheelToken");
					UserManager.Instance.UpdateWheelTokenLocally(count);
					break;
			}

			rewardEarnDataContainer.SetCount(count);

			//source
			rewardEarnDataContainer.SetSourceHeader(source);
			rewardEarnDataContainer.SetModeId(modeId);
			// Needs FunRaceGameController's controlling player to exist, and the same current rank
			// is written for every item.
			rewardEarnDataContainer.SetRanking(FunRaceGameController.Instance.GetControllingPlayer().Rank);

			rewardTypeDataContainerList.Add(rewardEarnDataContainer);
		}

		return rewardTypeDataContainerList;
	}
}
