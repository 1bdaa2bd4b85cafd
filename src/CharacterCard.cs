using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One character's card in the characters panel. The card holds the character's config; its
/// level and card count are read from CharacterManager's current inventory, so they follow
/// upgrades and new cards.
/// </summary>
public class CharacterCard : MonoBehaviour
{
    public CharacterInfo CharacterInfo;

    /// <summary>
    /// The inventory entry of this character, or null when the inventory has none.
    /// </summary>
    public InventoryInfo GetInventoryInfo()
    {
        List<InventoryInfo> inventory = CharacterManager.Instance.GetInventoryInfo();
        for (int i = 0; i < inventory.Count; i++)
        {
            if (inventory[i].cardid == CharacterInfo.id)
            {
                return inventory[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 0 or less means the character is not owned yet.
    /// </summary>
    public int GetLevel()
    {
        InventoryInfo inventoryInfo = GetInventoryInfo();
        return inventoryInfo != null ? inventoryInfo.level : 0;
    }

    /// <summary>
    /// Cards collected towards unlocking the character, e.g. "3/10".
    /// </summary>
    public string GetCardCountText()
    {
        int cardCount = CharacterManager.Instance.GetCharacterCount(CharacterInfo.id);
        string requiredCardCount = CharacterManager.Instance.GetRequiredCardCountToUnlockCharacter(CharacterInfo.id);
        return cardCount + "/" + requiredCardCount;
    }
}
