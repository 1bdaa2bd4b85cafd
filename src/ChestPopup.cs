using System.Collections;
using System;
using System.Text;
using TMPro;
using UnityEngine;

/// <summary>
/// Popup for a locked chest, with a countdown that ticks once a second until the chest unlocks.
/// </summary>
public class ChestPopup : PopupBase
{
    public TextMeshProUGUI TitleText;
    public TextMeshProUGUI RewardsText;
    public TextMeshProUGUI TimeText;

    private int secondsToUnlock;

    public void SetRewards(string text)
    {
        RewardsText.text = text;
    }

    public void SetTitle(string text)
    {
        TitleText.text = text;
    }

    public void SetTime(int seconds)
    {
        // Started and stopped by name, so calling SetTime again restarts one countdown instead of
        // running a second one.
        StopCoroutine("CalculateTime");

        secondsToUnlock = seconds;

        TimeText.text = GetSpannedTime(secondsToUnlock);

        StartCoroutine("CalculateTime");
    }

    private IEnumerator CalculateTime()
    {
        while(true)
        {
            yield return new WaitForSeconds(1f);
            secondsToUnlock--;

            TimeText.text = GetSpannedTime(secondsToUnlock);

            if(secondsToUnlock <= 0)
            {
                Deactivate();
            }
        }
    }

    /// <summary>
    /// Examples: 3725 gives "1h 2m 5s ", 3600 gives "1h ", 65 gives "1m 5s", and 0 gives an empty
    /// string.
    /// </summary>
    public string GetSpannedTime(int seconds)
    {
        TimeSpan i = TimeSpan.FromSeconds(seconds);
        StringBuilder s = new StringBuilder();
        
        // When hours are shown, seconds appear only if minutes are also nonzero.
        if (i.TotalHours >= 1)
        {
            s.Append(((int)i.TotalHours).ToString());
            s.Append("h ");
            
            if (i.Minutes > 0)
            {
                s.Append(i.Minutes.ToString());
                s.Append("m ");
                
                if (i.Seconds > 0)
                {
                    s.Append(i.Seconds.ToString());
                    s.Append("s ");
                }
            }
        }
        else
        {
            if (i.Minutes > 0)
            {
                s.Append(i.Minutes.ToString());
                s.Append("m ");
            }
            
            if (i.Seconds > 0)
            {
                s.Append(i.Seconds.ToString());
                s.Append("s");
            }
        }
        
        return s.ToString();
    }
}
