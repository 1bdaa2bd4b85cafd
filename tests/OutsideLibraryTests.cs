using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The game's own code on the outside libraries' stand-ins: DOTween, JsonFx.</summary>
public class OutsideLibraryTests : EngineTest
{
    [Fact]
    public void ErrorAnimationGrowsThenSettlesBackAndEndsRed()
    {
        var value = new GameObject("Cost", typeof(RectTransform)).AddComponent<ValueContainer>();
        value.ValueText = new GameObject("Text", typeof(RectTransform)).AddComponent<TextMeshProUGUI>();
        value.Init();

        value.PlayErrorAnimation();
        EngineLoop.Run(0.35f);
        Assert.InRange(value.transform.localScale.x, 1.7f, 1.75f);

        // The completion callbacks start the way back and the red flash.
        EngineLoop.Run(1f);
        Assert.Equal(1f, value.transform.localScale.x, 3);
        Assert.Equal(Color.red, value.ValueText.color);
    }

    [Fact]
    public void MapButtonShowsTheOnlineCountOfItsRoom()
    {
        var button = new GameObject("Map", typeof(RectTransform)).AddComponent<MapButton>();
        button.roomID = 12;
        button.onlineText = new GameObject("Online", typeof(RectTransform)).AddComponent<Text>();

        button.SetOnlineText("{\"rooms\":{\"11\":3,\"12\":5}}");
        Assert.Equal("Online: 5", button.onlineText.text);

        button.SetOnlineText("{\"rooms\":{\"11\":3}}");
        Assert.Equal("Online: 0", button.onlineText.text);
    }
}
