/*
 * Asset holding the market sprites and mapping bundle image names to them. GetSprite serves card
 * images, GetConfirmPopupSprite the decor of confirmation popups, and ConvertToGeneralRewardType
 * turns the same names into an EarningType for reward display.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Data/Market Skin Data")]
public class MarketSkinData : ScriptableObject
{
    public Sprite MarketGem1Sprite;
    public Sprite MarketGem2Sprite;
    public Sprite MarketGem3Sprite;
    public Sprite MarketGem4Sprite;
    public Sprite MarketGem5Sprite;

    public Sprite MarketCoin1Sprite;
    public Sprite MarketCoin2Sprite;
    public Sprite MarketCoin3Sprite;
    public Sprite MarketSilverChestSprite;
    public Sprite MarketGoldChestSprite;

    public Sprite NullSprite;
    public Sprite SilverChestConfirmSprite;
    public Sprite GoldenChestConfirmSprite;
    public Sprite GoldBundleConfirmSprite;

    /// <summary>
    /// Any name not listed falls back to NullSprite, so an unmapped name shows that sprite instead
    /// of leaving the image empty.
    /// </summary>
    public Sprite GetSprite(string skinName)
    {
        switch (skinName)
        {
            case ("market-gem-01"):
                return MarketGem1Sprite;
            case ("market-gem-02"):
                return MarketGem2Sprite;
            case ("market-gem-03"):
                return MarketGem3Sprite;
            case ("market-gem-04"):
                return MarketGem4Sprite;
            case ("market-gem-05"):
                return MarketGem5Sprite;
            case ("market-gold-01"):
                return MarketCoin1Sprite;
            case ("market-gold-02"):
                return MarketCoin2Sprite;
            case ("market-gold-03"):
                return MarketCoin3Sprite;
            case ("market-silver-chest"):
                return MarketSilverChestSprite;
            case ("market-gold-chest"):
                return MarketGoldChestSprite;
            default:
                return NullSprite;
        }
    }

    /// <summary>
    /// Only the first two gold bundles and the two chests have confirm sprites; gold-01 and gold-02
    /// reuse their card sprites, and every other name, market-gold-03 and all gem names included,
    /// gets NullSprite.
    /// </summary>
    public Sprite GetConfirmPopupSprite(string name)
    {
        switch(name)
        {
            case ("market-gold-01"):
                return MarketCoin1Sprite;
            case ("market-gold-02"):
                return MarketCoin2Sprite;
            case ("market-silver-chest"):
                return SilverChestConfirmSprite;
            case ("market-gold-chest"):
                return GoldenChestConfirmSprite;
            default:
                return NullSprite;
        }
    }

    /// <summary>
    /// Unlike GetSprite this also knows market-wood-chest; any unknown name is treated as gold.
    /// </summary>
    public static EarningType ConvertToGeneralRewardType(string skinName)
    {
        switch (skinName)
        {
            case ("market-gem-01"):
            case ("market-gem-02"):
            case ("market-gem-03"):
            case ("market-gem-04"):
            case ("market-gem-05"):
                return EarningType.diamond;
            case ("market-gold-01"):
            case ("market-gold-02"):
            case ("market-gold-03"):
                return EarningType.gold;
            case ("market-wood-chest"):
                return EarningType.woodenChest;
            case ("market-silver-chest"):
                return EarningType.silverChest;
            case ("market-gold-chest"):
                return EarningType.goldenChest;
            default:
                return EarningType.gold;
        }
    }

    private static Dictionary<string, int> earningTypeKeys;

    private static Dictionary<string, int> earningTypeKeysSecondary;

}
