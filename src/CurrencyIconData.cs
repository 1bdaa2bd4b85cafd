/*
 * A data asset holding currency sprites. GetSprite maps an integer purchase type to the diamond or
 * gold sprite, and any other value to NullIcon.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Data/Currency Icon Data")]
public class CurrencyIconData : ScriptableObject
{
    public Sprite DiamondIcon;
    public Sprite GoldIcon;
    public Sprite NullIcon;

    public Sprite GetSprite(int type)
    {
        switch (type)
        {   
            case (int)PurchaseType.diamond:
                return DiamondIcon;
            case (int)PurchaseType.gold:
                return GoldIcon;
            default:
                return NullIcon;
        }
    }
}
