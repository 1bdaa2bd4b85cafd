/*
 * Shows the badge's percent with a leading percent sign, or hides the whole badge object when the
 * percent string is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BadgeView : MonoBehaviour
{
    public TextMeshProUGUI PercentageTextContainer;
    public Image BadgeImage;

    private MarketDataTemplate.Badges badgeData;

    /// <summary>
    /// Stores the data and refreshes at once, so each Init call re-decides whether the badge is
    /// visible.
    /// </summary>
    public void Init(MarketDataTemplate.Badges badgeData)
    {
        this.badgeData = badgeData;
        UpdateUI();
    }

    void UpdateUI()
    {
        if (badgeData.percent != string.Empty)
        {
            PercentageTextContainer.text = "%" + badgeData.percent;    
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
} 
