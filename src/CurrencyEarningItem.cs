/*
 * Shows a currency reward card. Setup writes the amount followed by the type name, and AddEarnings
 * credits the amount to the user for the matching currency before the opening animation plays. The
 * info animation flips the card between its value face and its tooltip face.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CurrencyEarningItem : EarningItem
{
    public TextMeshProUGUI ValueText;

    bool b_TooltipShowing = false;
    public override void Setup(EarningListManager earningListManager, Earning earning)
    {
        base.Setup(earningListManager, earning);

        // The type name is appended right after the number with no separator.
        ValueText.text = _earning.Value.ToString() + EarningTypeName;
    }
    public override void AddEarnings()
    {
        // Each currency or token type goes to its own UserManager add method, always with true
        // passed. Types with no case credit nothing but still play the opening animation.
        switch (_type)
        {
            case EarningType.gold:
                UserManager.Instance.AddGold(_earning.Value, true);
                break;

            case EarningType.diamond:
                UserManager.Instance.AddDiamond(_earning.Value, true);
                break;
            case EarningType.runToken:
                UserManager.Instance.AddShoeToken(_earning.Value, true);
                break;
            case EarningType.ropeToken:
                UserManager.Instance.AddHookToken(_earning.Value, true);
                break;
            case EarningType.carToken:
                UserManager.Instance.AddWheelToken(_earning.Value, true);
                break;

            default:

                break;
        }

        PlayOpeninAnimation();
    }

    public override void PlayInfoAnimation()
    {
        // This uses the same edge-on flip as the other earning items: the face swap is hidden at
        // -90 on Y, then the card turns back to 0.
        rectTransform.DORotate(new Vector3(0, -90, 0), _InfoAnimationSpeed).OnComplete(() =>
        {
            // The flag toggles on each call, so the first call shows the tooltip and hides the
            // value and icon.
            if (b_TooltipShowing)
            {
                BackgroundImage.sprite = FrontBgSprite;
                ValueText.enabled = true;

                TooltipText.enabled = false;
                ItemImage.enabled = true;
                b_TooltipShowing = false;
            }

            else
            {
                BackgroundImage.sprite = BackBgSprite;
                ValueText.enabled = false;

                TooltipText.enabled = true;
                ItemImage.enabled = false;

                b_TooltipShowing = true;
            }

            rectTransform.DORotate(new Vector3(0, 0, 0), _InfoAnimationSpeed);
        });
    }
}
