/*
 * A popup with two text fields, title and rewards, each set directly from the given string.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class MarketPopup : PopupBase
{
    public TextMeshProUGUI TitleText;
    public TextMeshProUGUI RewardsText;

    public void SetTitle(string text)
    {
        TitleText.text = text;
    }

    public void SetRewards(string text)
    {
        RewardsText.text = text;
    }
}
