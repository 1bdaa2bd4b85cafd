/*
 * Checks that MapButton.SetOnlineText reads the count stored under its roomID key in a rooms JSON
 * object and writes it as "Online: n".
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The game's own code on the outside libraries' stand-ins: JsonFx.</summary>
public class OutsideLibraryTests : EngineTest
{
    [Fact]
    public void MapButtonShowsTheOnlineCountOfItsRoom()
    {
        var button = new GameObject("Map", typeof(RectTransform)).AddComponent<MapButton>();
        button.roomID = 12;
        button.onlineText = new GameObject("Online", typeof(RectTransform)).AddComponent<Text>();

        button.SetOnlineText("{\"rooms\":{\"11\":3,\"12\":5}}");
        Assert.Equal("Online: 5", button.onlineText.text);

        // When the rooms object lacks the button's key, the text falls to 0 instead of keeping the
        // earlier 5.
        button.SetOnlineText("{\"rooms\":{\"11\":3}}");
        Assert.Equal("Online: 0", button.onlineText.text);
    }
}
