/*
 * Checks that a loading bar, built by hand as the loading scene holds it, maps a config count onto
 * the upper half of its slider and its percentage text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoadingBarTests : EngineTest
{
    [Fact]
    public void UpperHalfFollowsTheConfigsLoaded()
    {
        // As the loading scene holds it: a 0..100 slider with its percentage text.
        var go = new GameObject("LoadingBar", typeof(RectTransform));
        var bar = go.AddComponent<LoadingBar>();
        go.GetComponent<Slider>().maxValue = 100;
        bar.LoadingBarText = new GameObject("Text").AddComponent<TextMeshProUGUI>();
        bar.Init();
        EngineLoop.Frame();

        // The test expects 75: 30 of 60 is half, which lands halfway between 50 and 100.
        bar.SetSliderValue(60, 30);
        EngineLoop.Frame();

        Assert.Equal(75, go.GetComponent<Slider>().value);
        Assert.Equal("75%", bar.LoadingBarText.text);
    }
}
