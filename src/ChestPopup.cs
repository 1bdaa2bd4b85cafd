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
        TimeSpan time = TimeSpan.FromSeconds(seconds);
        StringBuilder valueString = new StringBuilder();
        
        // When hours are shown, seconds appear only if minutes are also nonzero.
        if (time.TotalHours >= 1)
        {
            valueString.Append(((int)time.TotalHours).ToString());
            valueString.Append("h ");
            
            if (time.Minutes > 0)
            {
                valueString.Append(time.Minutes.ToString());
                valueString.Append("m ");
                
                if (time.Seconds > 0)
                {
                    valueString.Append(time.Seconds.ToString());
                    valueString.Append("s ");
                }
            }
        }
        else
        {
            if (time.Minutes > 0)
            {
                valueString.Append(time.Minutes.ToString());
                valueString.Append("m ");
            }
            
            if (time.Seconds > 0)
            {
                valueString.Append(time.Seconds.ToString());
                valueString.Append("s");
            }
        }
        
        return valueString.ToString();
    }
}
