/*
 * ScriptableObject asset that holds one prefab per popup type and looks them up by PopupType.
 * CreateDictionary must run before GetPopup, because the lookup table starts out null and is not
 * serialized with the asset.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Data/Popup Factory Data")]
public class PopupFactoryData : ScriptableObject
{
    public GameObject PopupDefault;
    public GameObject PopupInsufficientFundsGold;
    public GameObject PopupInsufficientFundsDiamond;
    public GameObject PopupConnectionLost;
    public GameObject PopupOpenChestWithDiamond;
    public GameObject PopupMarketConfirmation;

    private Dictionary<PopupBase.PopupType, GameObject> dictionary;

    public void CreateDictionary()
    {
        dictionary = new Dictionary<PopupBase.PopupType, GameObject>()
        {
            {PopupBase.PopupType.Default, PopupDefault},
            {PopupBase.PopupType.InsufficientFundsGold, PopupInsufficientFundsGold},
            {PopupBase.PopupType.InsufficientFundsDiamond, PopupInsufficientFundsDiamond},
            {PopupBase.PopupType.ConnectionLost, PopupConnectionLost },
            {PopupBase.PopupType.OpenChestWithDiamond, PopupOpenChestWithDiamond },
            {PopupBase.PopupType.MarketConfirmation, PopupMarketConfirmation }
        };
    }

    /// <summary>
    /// Indexer lookup, so a type missing from the table throws KeyNotFoundException instead of
    /// returning null.
    /// </summary>
    public GameObject GetPopup(PopupBase.PopupType popupType)
    {
        return dictionary[popupType];
    }
}
