/*
 * Turns the character-card earnings of one chest reward into chest-card event containers. It also
 * credits those cards to CharacterManager while building them. Each earning is checked by type,
 * and only character earnings produce a container. The running total that CharacterManager returns
 * becomes the event's current count.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChestCardsDataCreator
{
	private ChestReward chestReward;

	private string chestId;

	public ChestCardsDataCreator(ChestReward chestReward, string chestId)
	{
		this.chestReward = chestReward;
		this.chestId = chestId;
	}

	/// <summary>
	/// Keeps the earnings' order and drops every null (non-character) result, so an empty earn list
	/// gives an empty list. Each call credits the cards again, so call it once per opened chest.
	/// </summary>
	public List<ChestCardDataEventContainer> GetChestCardsTypeDatas()
	{
		List<ChestCardDataEventContainer> list = new List<ChestCardDataEventContainer>();
		for (int i = 0; i < chestReward.earn.Count; i++)
		{
			ChestCardDataEventContainer chestCardTypeDataContainer = GetChestCardTypeDataContainer(chestReward.earn[i]);
			if (chestCardTypeDataContainer != null)
			{
				list.Add(chestCardTypeDataContainer);
			}
		}
		return list;
	}

	protected ChestCardDataEventContainer GetChestCardTypeDataContainer(Earning earning)
	{
		ChestCardDataEventContainer chestCardDataEventContainer = new ChestCardDataEventContainer();
		if (earning.Type == (int)EarningType.character)
		{
			chestCardDataEventContainer.SetChestId(chestId);
			chestCardDataEventContainer.SetCharacterId(earning.Value.ToString());
			chestCardDataEventContainer.SetGainedCardCount(earning.Count.ToString());
			// Adding the cards here is what yields the post-gain total, so the current count
			// already includes this earning. The card category slot is never filled on this path.
			int value = CharacterManager.Instance.AddCharacterCount(earning.Value, earning.Count);
			chestCardDataEventContainer.SetCurrentCardCount(value.ToString());
			string requiredCardCountToUnlockCharacter = CharacterManager.Instance.GetRequiredCardCountToUnlockCharacter(earning.Value);
			chestCardDataEventContainer.SetRequiredCardCount(requiredCardCountToUnlockCharacter);
			return chestCardDataEventContainer;
		}
		// Any earning type other than character yields null, which the caller skips.
		return null;
	}
}
