/*
 * Keeps the ChestReward passed to its constructor in a private field.
 */
using ProtoBuf;

public class ChestRewardParser
{
	private ChestReward chestReward;

	public ChestRewardParser(ChestReward chestReward)
	{
		this.chestReward = chestReward;
	}
}
