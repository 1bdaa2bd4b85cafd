using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The button under the shown character: the card count while the character is not owned,
/// "Upgrade" while it can go up a level (its label red when the tokens or gold fall short), locked
/// at the maximum level. It can be pressed only in the two upgrade states.
/// </summary>
public class UpgradeButton : MonoBehaviour
{
    public Button Button;
    public TextMeshProUGUI ButtonText;

    public Color NormalTextColor = Color.white;
    public Color InsufficientFundsTextColor = Color.red;

    /// <summary>
    /// E.g. ("Card ", "3/10") shows "Card 3/10".
    /// </summary>
    public void CardCountInfo(string title, string cardCountText)
    {
        SetState(title + cardCountText, NormalTextColor, false);
    }

    public void UnLocked(string text)
    {
        SetState(text, NormalTextColor, true);
    }

    public void InsufficientFunds(string text)
    {
        SetState(text, InsufficientFundsTextColor, true);
    }

    public void Locked(string text)
    {
        SetState(text, NormalTextColor, false);
    }

    private void SetState(string text, Color textColor, bool interactable)
    {
        ButtonText.text = text;
        ButtonText.color = textColor;
        Button.interactable = interactable;
    }
}
