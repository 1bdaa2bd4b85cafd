using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the reward cards from reward items and sets each card's icon, coloured text and tooltip
/// id.
/// </summary>
public class EndGameRewardUIFactory : MonoBehaviour
{
    public GameObject EndGameRewardUIPrefab;

    public RewardIconData IconData;
    public ChestIconData ChestIconData;

    const string GOLD_COLOR = "<color=#f2c43a>";
    const string DIAMOND_COLOR = "<color=#3498DB>";
    const string RUN_TOKEN_COLOR = "<color=#f2c43a>";
    const string ROPE_TOKEN_COLOR = "<color=#f2c43a>";
    const string CAR_TOKEN_COLOR = "<color=#f2c43a>";
    const string WOODEN_CHEST_COLOR = "<color=#ca6f04>";
    const string SILVER_CHEST_COLOR = "<color=#819888>";
    const string GOLDEN_CHEST_COLOR = "<color=#f2c43a>";
    const string EMPTY_REWARD_COLOR = "<color=#283747>";
    const string END = "</color>";

    public EndGameRewardUI CreateEndGameRewardUI(RewardItem rewardItem) 
    {
        EndGameRewardUI rewardUI = Instantiate<GameObject>(EndGameRewardUIPrefab).GetComponent<EndGameRewardUI>();

        // An unknown item type keeps id -1, the empty icon and the no-reward text.
        int rewardId = -1;
        Sprite icon = IconData.EmptyRewardIcon;
        string rewardText = "There is no reward!";

        int amount = rewardItem.itemid * rewardItem.itemcount;

        switch(rewardItem.itemtype)
        {
            case (int)RewardType.Chest:

                ActiveChestInfo[] activeChests = ChestManager.Instance.GetChestsOnSlots();

                // A chest item with id 0 keeps the no-reward text and icon, unless the slots are
                // full.
                if (rewardItem.itemid > 0)
                {
                    string chestImage = ChestManager.Instance.GetChestImageName(rewardItem.itemid);

                    icon = ChestIconData.GetChestIcon(chestImage);

                    switch (chestImage)
                    {
                        case "wood_chest":
                            rewardText = WOODEN_CHEST_COLOR + "Wooden" + END + " Chest";
                            rewardId = 5;
                            break;
                        case "silver_chest":
                            rewardText = SILVER_CHEST_COLOR + "Silver" + END + " Chest";
                            rewardId = 6;
                            break;
                        case "gold_chest":
                            rewardText = GOLDEN_CHEST_COLOR + "Golden" + END + " Chest";
                            rewardId = 7;
                            break;
                        default:
                            rewardText = "Undefined Chest";
                            break;
                    }
                }
                
                var isSlotEmpty = false;

                // One empty or null slot is enough. An empty slot array therefore counts as full.
                for (int i = 0; i < activeChests.Length; i++)
                {
                    if (activeChests[i] == null || activeChests[i].chestid == 0)
                    {
                        isSlotEmpty = true;
                    }
                }

                // Full slots override the chest name and mark the card faded, so the card has no
                // shine.
                if (!isSlotEmpty)
                {
                    rewardText = "Chest slots full";
                    rewardId = 8;
                    rewardUI.SetFaded();
                }

                break;
            case (int)RewardType.Gold:
                icon = IconData.GoldRewardIcon;
                rewardText = GOLD_COLOR + amount + END + " Gold";
                // Gold, diamond and the three tokens use tooltip ids 0 to 4, and chests use 5 to
                // 8.
                rewardId = 0;
                break;
            case (int)RewardType.Diamond:
                icon = IconData.DiamondRewardIcon;
                rewardText = DIAMOND_COLOR + amount + END + " Diamond";
                rewardId = 1;
                break;
            case (int)RewardType.RunToken:
                icon = IconData.RunTokenRewardIcon;
                rewardText = RUN_TOKEN_COLOR + amount + END + " Run Token";
                rewardId = 2;
                break; 
            case (int)RewardType.RopeToken:
                icon = IconData.RopeTokenRewardIcon;
                rewardText = ROPE_TOKEN_COLOR + amount + END + " Rope Token";
                rewardId = 3;
                break; 
            case (int)RewardType.CarToken:
                icon = IconData.CarTokenRewardIcon;
                rewardText = CAR_TOKEN_COLOR + amount + END + " Car Token";
                rewardId = 4;
                break;                 
        }

        rewardUI.SetupReward(icon, rewardText, rewardId);

        return rewardUI;
    }

}
