/*
 * Asset that maps a chest image name to its sprites, display name and reward line. Every lookup
 * switches on the same three names. Unknown names fall back to the wood sprite for icons and to an
 * empty string for text. The sprites are assigned on the asset in the editor.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Data/Chest Icon Data")]
public class ChestIconData : ScriptableObject
{
    public Sprite WoodChestIcon;
    public Sprite SilverChestIcon;
    public Sprite GoldChestIcon;

    public Sprite WoodChestOfferIcon;
    public Sprite SilverChestOfferIcon;
    public Sprite GoldChestOfferIcon;


    public Sprite GetChestIcon(string imageName)
    {
        switch (imageName)
        {
            case "wood_chest":
                return WoodChestIcon;
            case "silver_chest":
                return SilverChestIcon;
            case "gold_chest":
                return GoldChestIcon;
            default:
                return WoodChestIcon;
        }
    }

    public Sprite GetChestOfferIcon(string imageName)
    {
        switch (imageName)
        {
            case "wood_chest":
                return WoodChestOfferIcon;
            case "silver_chest":
                return SilverChestOfferIcon;
            case "gold_chest":
                return GoldChestOfferIcon;
            default:
                return WoodChestIcon;
        }
    }

    /// <summary>
    /// The names are fixed English strings and are returned the same regardless of language.
    /// </summary>
    public string GetLocalizedName(string imageName)
    {
        switch (imageName)
        {
            case "wood_chest":
                return "Wooden Chest";
            case "silver_chest":
                return "Silver Chest";
            case "gold_chest":
                return "Golden Chest";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// The returned text uses TextMeshPro sprite tags, which pick entries by index from the text's
    /// sprite asset. Wood has four tags, silver five and gold six, and wood leaves out index 1.
    /// </summary>
    public string GetRewardString(string imageName)
    {
        switch (imageName)
        {
            case "wood_chest":
                return "<sprite=0> <sprite=2> <sprite=3> <sprite=4>";
            case "silver_chest":
                return "<sprite=0> <sprite=1> <sprite=2> <sprite=3> <sprite=4>";
            case "gold_chest":
                return "<sprite=0> <sprite=1> <sprite=2> <sprite=3> <sprite=4> <sprite=5>";
            default:
                return string.Empty;
        }
    }
}
