/*
 * Button handler that opens the platform's achievements screen through Unity's Social API.
 */
using TMPro;
using UnityEngine;

public class AchivementsButton : MonoBehaviour
{
    public TextMeshProUGUI Header;

    public void ShowAchievents()
    {
        UnityEngine.Social.ShowAchievementsUI();
    }
}
