using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One reward card of the earnings list (a chest's, a mission's or a purchase's rewards). The list
/// sets it up from its Earning, shows its image and credits it as it opens. In the final showcase
/// a tap turns the card over to its tooltip side (PlayInfoAnimation, per subclass).
/// </summary>
public class EarningItem : MonoBehaviour
{
    public RectTransform rectTransform;
    public Image BackgroundImage;
    public Image ItemImage;
    public TextMeshProUGUI TooltipText;
    public Sprite FrontBgSprite;
    public Sprite BackBgSprite;
    public RewardIconData IconData;
    public Button InfoButton;

    protected Earning _earning;
    protected EarningType _type;

    /// <summary>
    /// The type's icon in the texts' sprite asset, written after the value.
    /// </summary>
    protected string EarningTypeName;

    /// <summary>
    /// Time of each half of the turn to the tooltip side and back.
    /// </summary>
    protected float _InfoAnimationSpeed = 0.15f;

    private float _openingAnimationTime = 0.3f;
    private TextMeshProUGUI _valueText;

    public virtual void Setup(EarningListManager earningListManager, Earning earning)
    {
        _earning = earning;
        _type = (EarningType)earning.Type;
        EarningTypeName = TextIconConverter.EarningTypeToString(_type);

        BackgroundImage.sprite = FrontBgSprite;
        TooltipText.text = GetTooltipText();
        TooltipText.enabled = false;
    }

    /// <summary>
    /// Credits the reward; the base only opens the card.
    /// </summary>
    public virtual void AddEarnings()
    {
        PlayOpeninAnimation();
    }

    public virtual void SetItemImage()
    {
        switch (_type)
        {
            case EarningType.gold:
                ItemImage.sprite = IconData.GoldRewardIcon;
                break;
            case EarningType.diamond:
                ItemImage.sprite = IconData.DiamondRewardIcon;
                break;
            case EarningType.runToken:
                ItemImage.sprite = IconData.RunTokenRewardIcon;
                break;
            case EarningType.ropeToken:
                ItemImage.sprite = IconData.RopeTokenRewardIcon;
                break;
            case EarningType.carToken:
                ItemImage.sprite = IconData.CarTokenRewardIcon;
                break;
            case EarningType.woodenChest:
                ItemImage.sprite = IconData.WoodenChestIcon;
                break;
            case EarningType.silverChest:
                ItemImage.sprite = IconData.SilverChestIcon;
                break;
            case EarningType.goldenChest:
                ItemImage.sprite = IconData.GoldChestIcon;
                break;
            default:
                ItemImage.sprite = IconData.EmptyRewardIcon;
                break;
        }
    }

    public virtual void PlayInfoAnimation()
    {
    }

    /// <summary>
    /// The card pops up from nothing to its full size.
    /// </summary>
    public void PlayOpeninAnimation()
    {
        rectTransform.localScale = Vector3.zero;
        rectTransform.DOScale(Vector3.one, _openingAnimationTime).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// The text that shows the card's value; a character card's progress is counted up in it.
    /// </summary>
    public void SetValuText(TextMeshProUGUI valueText)
    {
        _valueText = valueText;
    }

    public Earning GetEarning()
    {
        return _earning;
    }

    /// <summary>
    /// In the showcase a tap turns the card over.
    /// </summary>
    public void SetForShowcase()
    {
        InfoButton.onClick.RemoveAllListeners();
        InfoButton.onClick.AddListener(PlayInfoAnimation);
    }

    /// <summary>
    /// Counts the character's cards up to its current count, one earned card every 0.22 s, as
    /// "count/target", e.g. 3 cards from 5 to 8 of 10.
    /// </summary>
    public void AnimateCharacterCardProgression()
    {
        StartCoroutine(CardProgression());
    }

    private IEnumerator CardProgression()
    {
        int cardCount = CharacterManager.Instance.GetCharacterCount(_earning.Value);
        int targetCount = CharacterManager.Instance.GetCharacterTargetValue(_earning.Value);
        WaitForSeconds wait = new WaitForSeconds(0.22f);

        for (int i = _earning.Count - 1; i >= 0; i--)
        {
            _valueText.text = (cardCount - i) + "/" + targetCount;
            yield return wait;
        }
    }

    /// <summary>
    /// A character card tells about the character; a currency card shows the token tooltip of the
    /// language file (gold 0, diamond 1, shoe 2, hook 3, wheel 4).
    /// </summary>
    private string GetTooltipText()
    {
        if (_type == EarningType.character)
        {
            return CharacterManager.Instance.GetCharacterDescription(_earning.Value);
        }

        LanguageManager.TooltipContent[] tooltips = FindObjectOfType<LanguageManager>().GetTooltips(LanguageManager.TooltipContentType.TokenContent);
        int tooltipId = _earning.Type - (int)EarningType.gold;
        for (int i = 0; i < tooltips.Length; i++)
        {
            if (tooltips[i].id == tooltipId)
            {
                return tooltips[i].description;
            }
        }
        return string.Empty;
    }
}
