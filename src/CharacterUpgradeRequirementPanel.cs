/*
 * Sets the upgrade button's state for a character card: card count below level one, "Max Level"
 * from level three, otherwise "Upgrade", downgraded to insufficient funds when the next level's
 * costs exceed the player's holdings. The three-argument RefreshUI stores level and card in
 * inherited fields, which the override then reads.
 */
using UnityEngine;
using Firebase.Analytics;

public class CharacterUpgradeRequirementPanel : CharacterUpgradeView
{
    public UpgradeButton UpgradeButtonObject;
    
    public CharacterUpgradeRequirementPanel()
    {

    }

    public void RefreshUI(int level, CharacterCard card, bool isUpgrade)
    {
        // Skips redrawing for the same card unless isUpgrade forces it after a level change.
        if (currentCharacterInfo != card || isUpgrade)
        {
            currentCharacterLevel = level;
            currentCharacterInfo = card;

            RefreshUI();
        }
    }

    public override void RefreshUI()
    {
        int maximumLevel = 3;
        int currentPlusOneLevel = currentCharacterLevel + 1;

        if (currentCharacterLevel <= 0)
        {
            string cardCountText = currentCharacterInfo.GetCardCountText();
            UpgradeButtonObject.CardCountInfo("Card ", cardCountText);
        }
        else if (currentCharacterLevel < maximumLevel)
        {
            UpgradeButtonObject.UnLocked("Upgrade");

            // Checks the next level's costs, e.g. level 1 checks level 2; InsufficientFunds
            // follows UnLocked so it overrides that state.
            if (!HasEnoughResources(currentCharacterInfo.CharacterInfo.GetCharacterLevelInfo(currentPlusOneLevel)))
                UpgradeButtonObject.InsufficientFunds("Upgrade");
        }
        else
        {
            UpgradeButtonObject.Locked("Max Level");
        }
    }

    private bool HasEnoughResources(CharacterLevelInfo levelInfo)
    {
        int shoeTokenCount = UserManager.Instance.GetShoeTokenCount();
        int wheelTokenCount = UserManager.Instance.GetWheelTokenCount();
        int hookTokenCount = UserManager.Instance.GetHookTokenCount();
        int goldCount = UserManager.Instance.GetGoldCount();

        // int.Parse throws if a cost string is not a plain integer.
        int requireShoeTokenCount = int.Parse(levelInfo.upgradeShoeValue);
        int requireWheelTokenCount = int.Parse(levelInfo.upgradeWheelValue);
        int requireHookTokenCount = int.Parse(levelInfo.upgradeHookValue);
        int requireGoldCount = int.Parse(levelInfo.upgradeGoldValue);

        // A shortfall in any one of the four resources returns false.
        if (shoeTokenCount >= requireShoeTokenCount && wheelTokenCount >= requireWheelTokenCount
            && hookTokenCount >= requireHookTokenCount && goldCount >= requireGoldCount)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
