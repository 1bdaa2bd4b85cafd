/*
 * Container for a character-upgrade event: the constructor fixes the group, uses the character id
 * as SubGroup and sets both labels, and the setters add the token name, the token count string and
 * the new level.
 */
using UnityEngine;

public class UpgradedCharacterDataCreator : DataEventDataContainer
{
	private int characterId;

	public UpgradedCharacterDataCreator(int characterId)
	{
		Group = "upgradeChar";
		SubGroup = characterId.ToString();
		Property1Type = "update";
		Property2Name = "characterLevel";
	}

	public void SetTokenName(string tokenName)
	{
		Property1Name = tokenName;
	}

	public void SetTokenCount(string tokenCount)
	{
		Property1Value = tokenCount;
	}

	public void SetCharacterLevel(int characterLevel)
	{
		Property2Value = characterLevel.ToString();
	}
}
