/*
 * Shows a character-card reward in the earnings list. Setup wires the character image in as the
 * base ItemImage, prepares the skin data and writes the card count. SetItemImage looks up the skin
 * sprite from the earning's value. The info animation flips the card edge-on to swap between its
 * front face and its tooltip face.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CharacterEarningItem : EarningItem
{
    public CharacterSkinDataMenu SkinData;

    public Image CharacterImage;
    public TextMeshProUGUI CountText;

    bool b_TooltipShowing = false;

    public override void Setup(EarningListManager earningListManager, Earning earning)
    {
        base.Setup(earningListManager, earning);

        // ItemImage is pointed at the character image so that PlayInfoAnimation hides and shows
        // the character picture when the card flips.
        ItemImage = CharacterImage;

        SkinData.Init();

        CountText.text = _earning.Count + "x Cards" ;
        SetValuText(CountText);
    }
    public override void AddEarnings()
    {
        PlayOpeninAnimation();
    }

    public override void SetItemImage()
    {
        // The earning's Value is used as the skin lookup key here, while Count is what the card
        // text shows.
        Sprite sprite = SkinData.GetCharacterSkin(_earning.Value, 1);
        CharacterImage.sprite = sprite;
    }

    public override void PlayInfoAnimation()
    {
        // Rotating to -90 on Y turns the card edge-on, so the face swap in the callback happens
        // while the card is not visible, and then it rotates back to 0.
        rectTransform.DORotate(new Vector3(0, -90, 0), _InfoAnimationSpeed).OnComplete(() =>
        {
            // The flag flips on every call, so the first call shows the tooltip side and the next
            // one restores the front.
            if (b_TooltipShowing)
            {
                BackgroundImage.sprite = FrontBgSprite;
                CountText.enabled = true;
                TooltipText.enabled = false;
                ItemImage.enabled = true;

                b_TooltipShowing = false;
            }
                
            else
            {
                BackgroundImage.sprite = BackBgSprite;
                CountText.enabled = false;
                TooltipText.enabled = true;
                ItemImage.enabled = false;

                b_TooltipShowing = true;
            }

            rectTransform.DORotate(new Vector3(0, 0, 0), _InfoAnimationSpeed);
        });
    }




}
