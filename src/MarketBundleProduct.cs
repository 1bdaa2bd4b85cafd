/*
 * Drives one market card. Init stores the bundle data, wires the card's own button to raise a buy
 * request through EventManager and the info button to flip the card, then fills badge and price
 * through UpdateUI. Chest cards get a back face listing the chest's maximum contents, and other
 * cards hide the info button. FlipCard animates a turn, swaps front and back elements at the
 * midpoint where the card is edge-on, then turns back, while FlipToNormal restores the front at
 * once. b_TooltipShowing records which face is up and is shared by both.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class MarketBundleProduct : MonoBehaviour
{
    public GameObject MainFace;

    public Image BundleImage;

    public PriceView Price;

    public BadgeView Badge;

    public Button InfoButton;

    private string backInfo;

    protected MarketDataTemplate.Bundleproduct bundleProductData;

    private Button actionButton;

    private RectTransform rectTransform;

    /// <summary>
    /// True while the back (tooltip) face is up; FlipCard toggles it and FlipToNormal clears it.
    /// </summary>
    private bool b_TooltipShowing;

    public Sprite FrontBgSprite;

    public Sprite BackBgSprite;

    public Image BackgroundImage;

    public Image ItemImage;

    public TextMeshProUGUI TooltipText;

    public TextMeshProUGUI ValueText;

    public TextMeshProUGUI CostText;

    public Image CurrencyImage;

    private bool isInfoListenerSet;

    public void Init(MarketDataTemplate.Bundleproduct bundleProductData)
    {         
        rectTransform = GetComponent<RectTransform>();
        this.bundleProductData = bundleProductData;
        actionButton = GetComponent<Button>();

        // RefreshBundleProductViews calls Init again on existing cards, so this guard keeps the
        // buy and flip listeners from being added a second time while the data, badge and price
        // are still refreshed.
        if (!isInfoListenerSet)
        {
            SetupActionButton();
            InfoButton.onClick.AddListener(FlipCard);
            isInfoListenerSet = true;
        }

        UpdateUI();

        // For chest cards the first reward's value is used as the chest id that
        // ChestContentToString looks up.
        if (IsChest(this.bundleProductData.imageName))
        {
            string chestContent = "<color=#ffc75b>Max. Rewards </color> \n" + ChestContentToString((int)bundleProductData.rewards[0].value);
            SetBackInfo(chestContent);
        }
        else
        {
            InfoButton.gameObject.SetActive(false);
        }

        TooltipText.lineSpacing = 10f;
    }

    private void SetupActionButton()
    {
        // The lambda reads the field when clicked, so after a later Init the request carries the
        // newest bundle data.
        actionButton.onClick.AddListener(() => EventManager.Instance.SetBundleProductBuyRequest(bundleProductData));
    }

    public virtual void UpdateUI()
    {
        Badge.Init(bundleProductData.badges);
        Price.Init(bundleProductData);

        // A price flagged as deleted hides the whole card; otherwise the card is reactivated,
        // which undoes an earlier hide when Init runs again.
        if (Price.IsPriceDeleted())
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    public void FlipToNormal()
    {
        // Resets with no animation and only when the back is up, so calling it on a card already
        // showing its front does nothing.
        if (b_TooltipShowing)
        {
            BackgroundImage.sprite = FrontBgSprite;
            ValueText.enabled = true;
            TooltipText.enabled = false;
            ItemImage.enabled = true;
            b_TooltipShowing = false;
            CostText.enabled = true;
        }
    }

    public void SetBundleImage(Sprite sprite)
    {
        BundleImage.sprite = sprite;
    }

    private bool IsChest(string imageName)
    {
        switch (imageName)
        {
            case ("market-silver-chest"):
            case ("market-gold-chest"):
                return true;
            default:
                return false;
        }
    }

    private void FlipCard()
    {
        // The currency image stays hidden for the whole flip and comes back only when the second
        // rotation completes.
        if (CurrencyImage.enabled)
        {
            CurrencyImage.enabled = false;
        }

        // Turns the card to -90 degrees on Y over 0.1 s, where it is edge-on, so the face swap in
        // OnComplete is not seen; the second tween then turns it back to 0 over another 0.1 s.
        rectTransform.DORotate(new Vector3(0f, -90f, 0f), 0.1f, RotateMode.Fast)
            .OnComplete(() =>
            {
                if (b_TooltipShowing)
                {
                    BackgroundImage.sprite = FrontBgSprite;
                    ValueText.enabled = true;
                    TooltipText.enabled = false;
                    ItemImage.enabled = true;
                    b_TooltipShowing = false;
                    CostText.enabled = true;
                }
                else
                {
                    BackgroundImage.sprite = BackBgSprite;
                    ValueText.enabled = false;
                    TooltipText.enabled = true;
                    ItemImage.enabled = false;
                    b_TooltipShowing = true;
                    CostText.enabled = false;
                }

                rectTransform.DORotate(new Vector3(0f, 0f, 0f), 0.1f, RotateMode.Fast)
                .OnComplete(() =>
                {
                if (!CurrencyImage.enabled)
                {
                    CurrencyImage.enabled = true;
                }
                });
            });

    }

    /// <summary>
    /// Finds the chest entry with the matching id, then writes one line per content item as amount,
    /// an x and the item's icon string, all inside a white colour tag. Character items show Count
    /// times Value (Count 2, Value 5 gives 10x), randomTokenMax items show Value, and all others
    /// show Count.
    /// </summary>
    private string ChestContentToString(int id)
    {

        string spriteString = "<color=#ffffff>";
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
            spriteString += (value + "x" + TextIconConverter.EarningTypeToChestContentMaxString(earningType) + "\n");
        }
        spriteString += "</color>";
        return spriteString;
    }

    public void SetBackInfo(string info)
    {
        TooltipText.text = info;
    }
}
