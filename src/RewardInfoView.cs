/*
 * Shows one reward on a card. SetRewardData stores the reward and image name, sets the two colours
 * and refreshes the text. The amount shown is value times count, coloured by the reward type taken
 * from the image name, and chest rewards replace the number with the chest's name.
 */
using UnityEngine;
using TMPro;

public class RewardInfoView : MonoBehaviour
{
    public TextMeshProUGUI RewardInfoTextContainer;
    public TextMeshProUGUI RewardNameTextContainer;
    private MarketDataTemplate.Reward rewardData;
    private int template;
    private string rewardImageName;
    private Color32 diamondRewardColor;
    private Color32 coinRewardColor;
    public void SetRewardData(MarketDataTemplate.Reward rewardData, string imageName)
    {
        this.rewardData = rewardData;
        rewardImageName = imageName;
        diamondRewardColor = new Color32(114, 251, 253, 255);
        coinRewardColor = new Color32(244, 208, 71, 255);
        UpdateUI();
    }

    private void UpdateUI()
    {
        // Value 100 with count 3 shows 300.
        string rewardInfoText = (rewardData.value * rewardData.count).ToString();
        string diamondConvert = string.Empty;
        // ConvertToGeneralRewardType maps unknown names to gold, so the default branch is reached
        // only for the wooden chest, which keeps the number and the current colour.
        switch (MarketSkinData.ConvertToGeneralRewardType(rewardImageName))
        {
            case (EarningType.diamond):
                diamondConvert = TextIconConverter.EarningTypeToString(EarningType.diamond);
                RewardInfoTextContainer.color = diamondRewardColor;
                break;
            case (EarningType.gold):
                diamondConvert = TextIconConverter.EarningTypeToString(EarningType.gold);
                RewardInfoTextContainer.color = coinRewardColor;
                break;
            case (EarningType.silverChest):
                rewardInfoText = "Silver Chest";
                RewardInfoTextContainer.color = Color.white;
                break;
            case (EarningType.goldenChest):
                rewardInfoText = "Golden Chest";
                RewardInfoTextContainer.color = Color.white;
                break;
            default:
                break;
        }
        RewardInfoTextContainer.text = rewardInfoText;
    }
}
