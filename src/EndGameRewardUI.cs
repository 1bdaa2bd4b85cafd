using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using FunRaceSounds;
using Coffee.UIExtensions;

/// <summary>
/// One reward card at the end of a race, with a scale-in animation and a tooltip on tap.
/// </summary>
public class EndGameRewardUI: MonoBehaviour
{
    public Image Icon;
    public TextMeshProUGUI RewardTextContainer;
    public UIShiny Shine;
    public Button IconButton;

    private int rewardID;
    private bool fadedColor;

    private RectTransform endGameRewardPanel;
    private RectTransform rewardUIRectTransform;

    private bool canShowTooltip;

    void Awake()
    {
        IconButton.onClick.AddListener(ShowTooltip);
    }

    public void ShowTooltip()
    {
        // Stays false until the scale-in finishes, so taps during the animation show nothing.
        if ( canShowTooltip )
        {
            if (endGameRewardPanel == null)
            {
                endGameRewardPanel = FindObjectOfType<EndGameRewardsPanel>().GetComponent<RectTransform>();
            }

            Tooltip.ShowTooltip(LanguageManager.TooltipContentType.TokenContent, rewardID);

            if (rewardUIRectTransform == null)
            {
                rewardUIRectTransform = GetComponent<RectTransform>();
            }

            // Places the tooltip half the card's height above it, multiplied by the panel's x
            // scale.
            Tooltip.SetPosition(gameObject, new Vector3(0, (rewardUIRectTransform.sizeDelta.y / 2) * endGameRewardPanel.localScale.x, 0 ));
        }        
    }

    public void SetupReward(Sprite icon, string rewardText, int id)
    {
        Icon.sprite = icon;
        RewardTextContainer.text = rewardText;
        rewardID = id;
    }

    public void SetFaded()
    {
        fadedColor = true;
    }

    /// <summary>
    /// Runs for delay + 0.25 s scale and fade + 0.4 s shake + 0.1 s text fade.
    /// </summary>
    public void Animate(float delay)
    {
        var seq = DOTween.Sequence();

        // Starts at 2.5 times size and invisible, then shrinks to normal size while the icon fades
        // in.
        transform.localScale = new Vector3(2.5f, 2.5f, 1);

        SpriteUtility.SetOpacity(Icon, 0);
        SpriteUtility.SetOpacity(RewardTextContainer, 0);

        var scaleAnimation = transform.DOScale(1f, 0.25f).SetEase(Ease.InSine).OnComplete(PlayAnimationSound);
        // A faded card reaches only 0.4 opacity and never gets the shine.
        var fadeAnimation = fadedColor ? Icon.DOFade(0.4f, 0.15f) : Icon.DOFade(1f, 0.15f);

        var shakeAnimation = transform.DOShakePosition(0.4f, 10, 50);

        seq.AppendInterval(delay);
        seq.Append(scaleAnimation);
        seq.Join(fadeAnimation);
        seq.Append(shakeAnimation);
        seq.Append(RewardTextContainer.DOFade(1f, 0.1f));

        if (!fadedColor)
            seq.AppendCallback(() => Shine.Play());
    }

    private void PlayAnimationSound()
    {
        AudioController.Instance.PlaySoundAtCamPos(SoundTypes.chestAppearInPlace, .3f);
        canShowTooltip = true;
    }

}
