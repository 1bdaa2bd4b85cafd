/*
 * Builds and controls the scrolling row of market cards. Init reads the bundle list from
 * MarketManager, sorts it by its ordered field, counts the bundles that sit before the gold and
 * diamond groups, and creates one card per bundle, so cards and bundles share indices. The gold
 * and diamond shortcut buttons tween the row by those counts times a fixed card width. Buy
 * requests raised by cards arrive through EventManager: gold and chest bundles get a confirmation
 * popup first, others are bought at once, and IAP bundles go to Purchaser instead of
 * MarketManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MarketItemManager : MonoBehaviour
{
    public MarketBundleProductFactory BundleProductFactory;
    public MarketSkinData SkinData;
    public Button CommonGoldButton, CommonDiamondButton;
    private RectTransform _rectTransform;
    private Transform cardContainerTransform;
    private List<MarketDataTemplate.Bundleproduct> bundleProducts;
    /// <summary>
    /// Number of bundles whose first reward is diamond or chest; the gold shortcut scrolls past
    /// that many cards.
    /// </summary>
    int CountToGoldBundles;
    /// <summary>
    /// Number of chest bundles, the cards the diamond shortcut scrolls past.
    /// </summary>
    int CountToDiamondBundles;
    public void Init()
    {
        // Created before any card is built, since GenerateMarketCards and the refresh and flip
        // methods all use it.
        bundleProductViewList = new List<MarketBundleProduct>();

        _rectTransform = GetComponent<RectTransform>();
        CommonGoldButton.onClick.AddListener(SetPositionToGoldBundle);
        CommonDiamondButton.onClick.AddListener(SetPositionToDiamondBundle);

        // Removed again in OnDestroy so the static event stops calling into a destroyed manager.
        EventManager.OnBundleBuyRequest += OnBundleBuyRequest;

        cardContainerTransform = GetComponent<Transform>();
        bundleProducts = MarketManager.Instance.GetBundleProducts();
        // Sorting must come before GenerateMarketCards so card i shows bundle i in display order;
        // SortBundleProducts also fills the two scroll counts.
        SortBundleProducts();

        GenerateMarketCards();
    }

    private void OnDestroy()
    {
        EventManager.OnBundleBuyRequest -= OnBundleBuyRequest;
    }


    private void SortBundleProducts()
    {
        // An insertion sort into ascending ordered: each pass carries element i+1 back toward the
        // start, swapping only on strictly greater, so bundles with equal ordered keep their
        // relative order. Example: 3,1,2 becomes 1,3,2 after the first pass and 1,2,3 after the
        // second. An empty or one-element list skips the loop.
        for(int i = 0; i < bundleProducts.Count - 1; i++)
        {
            for(int k = i+1; k > 0; k--)
            {
                if(bundleProducts[k-1].ordered > bundleProducts[k].ordered)
                {
                    MarketDataTemplate.Bundleproduct temp = bundleProducts[k-1];
                    bundleProducts[k-1] = bundleProducts[k];
                    bundleProducts[k] = temp;
                }
            }
        }

        SetCountToGoldBundles();
        SetCountToDiamondBundles();
    }

    private void SetCountToGoldBundles()
    {
        // Counts over the whole list regardless of position, so the offset lands on the first gold
        // card only when sorting puts every diamond and chest bundle ahead of the gold ones.
        for(int i = 0; i < bundleProducts.Count; i++)
        {
            if(bundleProducts[i].rewards[0].type == DiamondRewardType || bundleProducts[i].rewards[0].type == ChestRewardType)
            {
                CountToGoldBundles++;
            }
        }
    }

    private void SetCountToDiamondBundles()
    {
        for(int i = 0; i < bundleProducts.Count; i++)
        {
            if(bundleProducts[i].rewards[0].type == ChestRewardType)
            {
                CountToDiamondBundles++;
            }
        }
    }

    private void SetPositionToGoldBundle()
    {
        // Offset and duration both scale with the count: with 7 cards before the gold group the
        // row moves to x = -4200 over 0.35 s, eased out cubic; a count of 0 moves to x 0 with zero
        // duration.
        Vector2 targetPosition = new Vector2(CountToGoldBundles * -ScrollWidthPerBundle, _rectTransform.anchoredPosition.y);
        _rectTransform.DOAnchorPos(targetPosition, 0.05f * CountToGoldBundles).SetEase(Ease.OutCubic);
    }

    private void SetPositionToDiamondBundle()
    {
        // Same scheme for the chest cards: 2 chest bundles give x = -1200 over 0.1 s.
        Vector2 targetPosition = new Vector2(CountToDiamondBundles * -ScrollWidthPerBundle, _rectTransform.anchoredPosition.y);
        _rectTransform.DOAnchorPos(targetPosition, 0.05f * CountToDiamondBundles).SetEase(Ease.OutCubic);
    }

    public void SetPositionToStart()
    {
        // Snaps back to the first card with no tween; MarketPanelManager calls this on each
        // Activate.
        _rectTransform.anchoredPosition = new Vector2(0f, _rectTransform.anchoredPosition.y);
    }

    private void GenerateMarketCards()
    {
        for (int i = 0; i < bundleProducts.Count; i++)
        {
            // Init runs before the image is set and before parenting; the scale is reset to 1
            // after SetParent because reparenting keeps the world scale and so can leave a
            // different local scale.
            MarketBundleProduct marketBundleProduct = BundleProductFactory.GetBundleProduct(bundleProducts[i].template);
            marketBundleProduct.Init(bundleProducts[i]);
            marketBundleProduct.SetBundleImage(SkinData.GetSprite(bundleProducts[i].imageName));
            marketBundleProduct.transform.SetParent(cardContainerTransform);
            marketBundleProduct.transform.localScale = new Vector3(1f, 1f, 1f);

            bundleProductViewList.Add(marketBundleProduct);
        }
    }

    /// <summary>
    /// Only the first reward decides the flow. Gold and chest bundles show a confirmation popup
    /// whose callback buys on response 1; every other reward type is bought at once.
    /// </summary>
    private void OnBundleBuyRequest(MarketDataTemplate.Bundleproduct bundleproduct)
    {
        if(bundleproduct.rewards[0].type == GoldRewardType)
        {
            // The amount is count times value, e.g. count 2 and value 500 shows 1000 followed by
            // the gold icon string.
            string _rewardsText = (bundleproduct.rewards[0].count * bundleproduct.rewards[0].value).ToString() + TextIconConverter.EarningTypeToString(EarningType.gold);
            float _purchasePrice = bundleproduct.purchase.price;
            string priceText = "<color=#2ADCFF>" + _purchasePrice + "</color>";
            string rewardsText = "<color=#FBC710>" + _rewardsText + "</color>";
            string buyConfirmationText = "Buy " + rewardsText + " for " + priceText + TextIconConverter.EarningTypeToString(EarningType.diamond) + "?";

            EventManager.Instance.SetSpecialPopupMessage(
            popupResponse =>
            {
                if (popupResponse == 1) //buy button click
                {
                    // purchasetype 1 goes through Purchaser with the bundle's ios product name and
                    // returns, so MarketManager is not also asked to grant the bundle here.
                    if(bundleproduct.purchase.purchasetype == 1) //IAP item
                    {
                        Purchaser.Instance.BuyProductID(bundleproduct.name.ios);
                        return;
                    }
                    MarketManager.Instance.BudleBuyResponse(bundleproduct, null, null);
                }
            }
            ,PopupBase.PopupType.MarketConfirmation, buyConfirmationText);

            // These calls follow the popup request because they change the last popup, putting the
            // price on button 1 and the bundle's confirm sprite as decor.
            string  diamondChestPurchaseText = _purchasePrice + TextIconConverter.EarningTypeToString(EarningType.diamond);
            MessagePanelManager.instance.ChangeLastPopupButtonText(1,diamondChestPurchaseText);
            MessagePanelManager.instance.ChangeLastPopupDecor(SkinData.GetConfirmPopupSprite(bundleproduct.imageName));
        }
        else if(bundleproduct.rewards[0].type == ChestRewardType)
        {
            string _chestRarity = string.Empty;
            // Chest value 3 reads as Silver Chest and 4 as Golden Chest; any other value leaves
            // the name empty in the prompt.
            if(bundleproduct.rewards[0].value == 3)
                _chestRarity = "Silver Chest";
            else if(bundleproduct.rewards[0].value == 4)
                _chestRarity = "Golden Chest";

            float _purchasePrice = bundleproduct.purchase.price;
            string priceText = "<color=#2ADCFF>" + _purchasePrice + "</color>";
            string rewardsText = "<color=#FBC710>" + _chestRarity + "</color>";
            string buyConfirmationText = "Buy " + rewardsText + " for " + priceText + TextIconConverter.EarningTypeToString(EarningType.diamond) + "?";

            EventManager.Instance.SetSpecialPopupMessage(
            popupResponse =>
            {
                if (popupResponse == 1) //buy button click
                {
                    if(bundleproduct.purchase.purchasetype == 1) //IAP item
                    {
                        Purchaser.Instance.BuyProductID(bundleproduct.name.ios);
                        return;
                    }
                    MarketManager.Instance.BudleBuyResponse(bundleproduct, null, null);
                }
            }
            ,PopupBase.PopupType.MarketConfirmation, buyConfirmationText);

            string diamondChestPurchaseText = _purchasePrice + TextIconConverter.EarningTypeToString(EarningType.diamond);
            MessagePanelManager.instance.ChangeLastPopupButtonText(1,diamondChestPurchaseText);
            MessagePanelManager.instance.ChangeLastPopupDecor(SkinData.GetConfirmPopupSprite(bundleproduct.imageName));
        }
        else
        {
            // Bundles that are neither gold nor chest, diamond bundles among them, skip the popup.
            if(bundleproduct.purchase.purchasetype == 1) //IAP item
            {
                Purchaser.Instance.BuyProductID(bundleproduct.name.ios);
                return;
            }
            MarketManager.Instance.BudleBuyResponse(bundleproduct, null, null);
        }

    }

    #region MarketCardFlip

    private List<MarketBundleProduct> bundleProductViewList;

    /// <summary>
    /// Relies on the view list matching the bundle list index for index, as GenerateMarketCards
    /// builds it; rerunning Init refreshes price, badge and visibility without adding listeners
    /// again.
    /// </summary>
    public void RefreshBundleProductViews()
    {
        for(int i = 0; i < bundleProducts.Count; i++)
        {
            bundleProductViewList[i].Init(bundleProducts[i]);
        }
    }

    /// <summary>
    /// Turns every back-facing card to its front with no animation; MarketPanelManager calls this
    /// when the panel closes.
    /// </summary>
    public void FlipCardsToNormal()
    {
        foreach(MarketBundleProduct bpv in bundleProductViewList)
        {
            bpv.FlipToNormal();
        }
    }

    #endregion

    /// <summary>
    /// Builds the same chest content text as MarketBundleProduct.ChestContentToString with the same
    /// amount rules, but separates items with spaces instead of line breaks.
    /// </summary>
    private string ChestContentToString(int id)
    {
        
        string bundleDataString = "<color=#ffffff>";
        List<Earning> contentList = null;
        List<ChestGeneralContent> cList = ChestManager.Instance.GetChestGeneralContent();
        for (int c = 0; c < cList.Count; c++)
        {
            if (cList[c].id == id)
            {
                contentList = cList[c].content;
                break;
            }
        }
        for (int i = 0; i < contentList.Count; i++)
        {
            EarningType earningType = (EarningType)contentList[i].Type;
            int value;
            if (earningType == EarningType.character)
            {
                value = contentList[i].Count * contentList[i].Value;
            }
            else if (earningType == EarningType.randomTokenMax)
            {
                value = contentList[i].Value;
            }
            else
            {
                value = contentList[i].Count;
            }
            bundleDataString += (value + "x" + TextIconConverter.EarningTypeToChestContentMaxString(earningType) + " ");
        }
        bundleDataString += "</color>";
        return bundleDataString;
    }

    /// <summary>
    /// Reward type codes compared with rewards[0].type, and the width of one card in
    /// anchored-position units used for the scroll offsets.
    /// </summary>
    private const int DiamondRewardType = 3;
    private const int GoldRewardType = 2;
    private const int ChestRewardType = 1;
    private const int ScrollWidthPerBundle = 600;
}
