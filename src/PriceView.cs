/*
 * Shows a bundle's price. Init stores the bundle, writes the price text and colour by purchase
 * type, sets or hides the currency icon, then widens the text box to fit. IsPriceDeleted reports
 * the flag set by AllignUI, which MarketBundleProduct uses to hide the card.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PriceView : MonoBehaviour
{
    public Image CurrencyIcon;
    public CurrencyIconData IconData;
    public TextMeshProUGUI PriceTextContainer;
    public Color DiamondTextColor;
    public Color CurrencyTextColor;
    
    private MarketDataTemplate.Purchase purchase;
    private MarketDataTemplate.Bundleproduct bundleproduct;
    private bool isPriceDeleted;

    public void Init (MarketDataTemplate.Bundleproduct bundleproduct)
    {
        purchase = bundleproduct.purchase;
        this.bundleproduct = bundleproduct;
        SetPriceText();
        SetPurchaseIcon();
        AllignUI();
    }

    private void SetPriceText()
    {
        string priceText = string.Empty;
        // Type 1 reads the store price from Purchaser by the ios product name, type 2 shows the
        // plain price, and type 3 appends a TextMeshPro sprite tag and uses the diamond colour;
        // other types show Price Error and keep the previous colour.
        switch (purchase.purchasetype)
        {
            case (1):
                priceText = Purchaser.Instance.GetIAPPrice(bundleproduct.name.ios);
                PriceTextContainer.color = CurrencyTextColor;
                break;
            case (2):
                priceText = purchase.price.ToString();
                PriceTextContainer.color = CurrencyTextColor;
                break;
            case (3):
                priceText = purchase.price.ToString() + "<sprite=1>";
                PriceTextContainer.color = DiamondTextColor;
                break;
            default:
                priceText = "Price Error";
                break;
        }
        PriceTextContainer.text = priceText;
    }
    private void SetPurchaseIcon()
    {
        // IAP prices hide the icon object; other types get a sprite chosen by purchase type.
        if (purchase.purchasetype != 1)
        {
            CurrencyIcon.sprite = IconData.GetSprite(purchase.purchasetype);
        }
        else
        {
            CurrencyIcon.gameObject.SetActive(false);
        }
    }

    private void AllignUI()
    {
        // A null text sets the flag and skips resizing.
        isPriceDeleted = PriceTextContainer.text == null;
        if (isPriceDeleted)
        {
            return;
        }
        int characterCount = PriceTextContainer.text.Length;
        float fontSize = PriceTextContainer.fontSize;
        // Width is character count times font size, tag markup included: 499 at size 40 gives 120,
        // while 50<sprite=1> counts 12 characters and gives 480.
        float multipliedSize = characterCount * fontSize;
        RectTransform priceRect = PriceTextContainer.GetComponent<RectTransform>();
        priceRect.sizeDelta = new Vector2(multipliedSize, priceRect.sizeDelta.y);
    }

    public bool IsPriceDeleted()
    {
        return isPriceDeleted;
    }
}
