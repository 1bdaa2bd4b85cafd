/*
 * Turns clicks on four currency buttons into a token tooltip anchored on the button that was
 * clicked. Init connects each button to ShowTooltip with its earning type. ShowTooltip chooses the
 * tooltip index and the anchor, and OnDestroy removes the listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrencyTooltipButtonContainer : MonoBehaviour
{
    public Button GoldButton;
    public Button ShoeButton;
    public Button HookButton;
    public Button WheelButton;

    /// <summary>
    /// Call this once. Each call adds another set of listeners, so a second call would open the
    /// tooltip twice per click.
    /// </summary>
    public void Init()
    {
        GoldButton.onClick.AddListener(() => { ShowTooltip(EarningType.gold); });
        ShoeButton.onClick.AddListener(() => { ShowTooltip(EarningType.runToken); });
        HookButton.onClick.AddListener(() => { ShowTooltip(EarningType.ropeToken); });
        WheelButton.onClick.AddListener(() => { ShowTooltip(EarningType.carToken); });
    }

    /// <summary>
    /// Shows the tooltip content first, then moves it onto the matching button with no offset. An
    /// earning type outside these four cases does nothing.
    /// </summary>
    private void ShowTooltip(EarningType earningType)
    {
        switch (earningType)
        {
            case EarningType.gold:
                Tooltip.ShowTooltip(LanguageManager.TooltipContentType.TokenContent, 0);
                Tooltip.SetPosition(GoldButton.gameObject, Vector3.zero);
                break;

            case EarningType.runToken:
                Tooltip.ShowTooltip(LanguageManager.TooltipContentType.TokenContent, 2);
                Tooltip.SetPosition(ShoeButton.gameObject, Vector3.zero);
                break;

            case EarningType.ropeToken:
                Tooltip.ShowTooltip(LanguageManager.TooltipContentType.TokenContent, 3);
                Tooltip.SetPosition(HookButton.gameObject, Vector3.zero);
                break;

            case EarningType.carToken:
                Tooltip.ShowTooltip(LanguageManager.TooltipContentType.TokenContent, 4);
                Tooltip.SetPosition(WheelButton.gameObject, Vector3.zero);
                break;
        }
    }

    /// <summary>
    /// RemoveAllListeners clears every runtime listener on these buttons, not only the ones Init
    /// added.
    /// </summary>
    private void OnDestroy()
    {
        GoldButton.onClick.RemoveAllListeners();
        ShoeButton.onClick.RemoveAllListeners();
        HookButton.onClick.RemoveAllListeners();
        WheelButton.onClick.RemoveAllListeners();
    }
}
