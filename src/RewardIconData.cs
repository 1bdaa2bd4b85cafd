using UnityEngine;

/// <summary>
/// Asset holding the reward sprites. EmptyRewardIcon is the fallback for unknown or empty rewards.
/// </summary>
[CreateAssetMenu(menuName = "Data/Reward Icon Data")]
public class RewardIconData : ScriptableObject
{
    public Sprite GoldChestIcon;
    public Sprite SilverChestIcon;
    public Sprite WoodenChestIcon;
    public Sprite DiamondChectIcon;

    public Sprite GoldRewardIcon;
    public Sprite DiamondRewardIcon;
    public Sprite RunTokenRewardIcon;
    public Sprite RopeTokenRewardIcon;
    public Sprite CarTokenRewardIcon;

    public Sprite EmptyRewardIcon;
}
