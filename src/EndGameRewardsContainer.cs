using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// End-of-race rewards box whose background and text fade in after a fixed delay.
/// </summary>
public class EndGameRewardsContainer : UIObject
{
    public TextMeshProUGUI RewardText;
    public Image BgImage;

    public override void Init()
    {
        base.Init();
        CalculateCoordinates();
    }

    public override void CalculateCoordinates()
    {
        // The hidden spot is one width to the right, at the same height.
        _deactivtedCoordinate = new Vector2(_rectTransform.sizeDelta.x, _rectTransform.anchoredPosition.y);

        _activatedCoordinate = new Vector2(0, 0);
    }

    public override void PlayActivateAnimation()
    {
        // Reset to invisible first, so the fade always starts from zero even if the box was shown
        // before.
        SpriteUtility.SetOpacity(BgImage, 0f);
        SpriteUtility.SetOpacity(RewardText, 0f);

        var sequenz = DOTween.Sequence();

        // The 2.4 s wait comes before the 0.1 s fade.
        sequenz.AppendInterval(2.4f);

        sequenz.Append(BgImage.DOFade(1f, .1f));
        sequenz.Join(RewardText.DOFade(1f, .1f));
    }

    public override void PlayDeactivateAnimation()
    {
        
    }
}
