/*
 * Drives a loading slider and its percentage label, with a separate text line for progress
 * messages. Init must run before any value call, because it caches the Slider and sets it to zero.
 * Every value change refreshes the label.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class LoadingBar : MonoBehaviour
{
    public TextMeshProUGUI LoadingBarText;
    public TextMeshProUGUI ProgressInfoText;

    private Slider _slider;
    public Image BarImage;
    
    public void Init()
    {
        _slider = GetComponent<Slider>();
        _slider.value = 0;
    }

    /// <summary>
    /// This adds to the current value rather than replacing it, the same as AddSliderValue.
    /// </summary>
    public void SetSliderValue(float val)
    {
        _slider.value += val;
        SetInfoText();
    }

    public void SetSliderText(string text)
    {
        LoadingBarText.text = text;
    }

    public void AddSliderValue(float val)
    {
        _slider.value += val;
        SetInfoText();
    }

    public void SetSliderValue(float maxVal, float downloadedVal)
    {
        // Maps download progress onto the upper half of the bar: 80 of 200 gives 20, then 70,
        // shown as 70%.
        float value = downloadedVal * 50 / maxVal;
        value = (float)System.Math.Round(value, 2);
        _slider.value = value + 50;
        SetInfoText();
    }

    void SetInfoText()
    {
        LoadingBarText.text = _slider.value.ToString("0") + "%";
    }

    public void SetProgressInfo(string info)
    {
        ProgressInfoText.text = info;
    }

    IEnumerator Animate()
    {
        WaitForSeconds wait = new WaitForSeconds(0.05f);
        // Pulses the bar's green channel between 0.6 and 1 in steps of 0.05 every 0.05 seconds,
        // reversing direction at each bound.
        float startGreen = 0.6f;
        bool isPlayingRevers = false;
        float incrementVal = 0.05f;
        while (true)
        {
            if (!isPlayingRevers)
            {
                startGreen += incrementVal;
                if (startGreen > 1)
                {
                    startGreen = 1;
                    isPlayingRevers = true;
                }
            }
            else
            {
                startGreen -= incrementVal;
                if (startGreen < 0.6f)
                {
                    startGreen = 0.6f;
                    isPlayingRevers = false;
                }
            }
            BarImage.color = new Color(0, startGreen, 0, 1);
            yield return wait;
        }
    }
}
