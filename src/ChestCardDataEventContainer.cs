/*
 * Fills the generic slots of a DataEventDataContainer to describe cards gained from a chest. The
 * event group is "chestCards" and the chest id is the subgroup. Property 1 carries the character
 * id as its type and the gained count as its value. Properties 2–4 hold the current count,
 * required count and card category under fixed names set in the constructor.
 */
using UnityEngine;

public class ChestCardDataEventContainer : DataEventDataContainer
{
	public ChestCardDataEventContainer()
	{
		Group = "chestCards";
		Property2Name = "currentCount";
		Property3Name = "requiredCount";
		Property4Name = "cardCategory";
	}

	public void SetChestId(string chestId)
	{
		SubGroup = chestId;
	}

	public void SetCharacterId(string characterId)
	{
		Property1Type = characterId;
	}

	public void SetGainedCardCount(string cardCount)
	{
		Property1Value = cardCount;
	}

	public void SetCurrentCardCount(string cardCount)
	{
		Property2Value = cardCount;
	}

	public void SetRequiredCardCount(string requiredCardCount)
	{
		Property3Value = requiredCardCount;
	}

	public void SetCardCategory(string cardCategory)
	{
		Property4Value = cardCategory;
	}
}
