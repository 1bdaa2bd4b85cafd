using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The market, from the start of the game, with the host's commands as a player's taps.</summary>
public class MarketTests : GameTest
{
    public MarketTests()
    {
        // Purchaser keeps the store in statics, set once per run of the app, and the store stand-in its
        // confirmations: each test is a new run.
        foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
        {
            typeof(Purchaser).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        ((List<string>)StandInStore.ConfirmedProductIds).Clear();
    }

    /// <summary>The cards, in the market config's order: 500 gold for 10 diamonds, a silver chest for 30, 100 diamonds in the store.</summary>
    [Fact]
    public void AStorePurchaseIsLeftUnpaidBundlesAreBoughtWithDiamondsAndOneIsRefusedForTooFew()
    {
        var events = new List<DataEventType>();
        DataEventManager.DataEventDelegate record = (type, args) => events.Add(type);
        DataEventManager.OnDataEventSetted += record;
        StartMenu(true);
        Do("tap MarketButton");
        Assert.True(RunUntil(() => Purchaser.Instance.IsInitialized() && Shown("Price/PriceText") == "10<sprite=1>"));
        // Each card shows what it gives: the gold's and the diamonds' amounts, the chest's name.
        Assert.Equal(new[] { "500", "Silver Chest", "100" }, UnityEngine.Object.FindObjectsOfType<RewardInfoView>().Select(card => card.RewardInfoTextContainer.text));

        Do("tap Bundle(Clone)#3");
        RunUntil(() => events.Contains(DataEventType.IAP_CANCELLED), 5);
        DataEventManager.OnDataEventSetted -= record;
        Assert.Contains(DataEventType.IAP_CHECKOUT, events);
        Assert.Empty(UnityEngine.Purchasing.StandInStore.ConfirmedProductIds);

        for (int bought = 1; bought <= 3; bought++)
        {
            Do("tap Bundle(Clone)");
            Assert.Equal("Buy <color=#FBC710>500<sprite=0></color> for <color=#2ADCFF>10</color><sprite=1>?", Shown("Message"));
            Do("tap Button1");
            Assert.True(RunUntil(() => Shown("GoldValue") == (500 + 500 * bought).ToString()));
        }
        Assert.Equal("20", Shown("DiamondValue"));
        Do("tap Bundle(Clone)#2");
        Do("tap Button1");

        Assert.True(RunUntil(() => Shown("Message") == "You need <color=#1BEFFF>10<sprite=1>Diamonds</color>!"));
        Assert.Equal(4, Requests.Count(line => line.Contains("-> 175")));
        Assert.Equal("2000", Shown("GoldValue"));
    }

    /// <summary>A paid store purchase goes to the server with its receipt, and its 100 diamonds come once the server takes it.</summary>
    [Fact]
    public void APaidStorePurchaseIsSentWithItsReceiptAndGrantedOnceTheServerTakesIt()
    {
        StartMenu(true);
        Do("tap MarketButton");
        Assert.True(RunUntil(() => Purchaser.Instance.IsInitialized() && Shown("DiamondValue") == "50"));

        StandInStore.NextPurchasePays("{\"Store\":\"AppleAppStore\",\"Payload\":\"receipt-1\"}");
        Do("tap Bundle(Clone)#3");
        Assert.True(Asked("-> 175"));
        Assert.Contains("\"receiptdata\":\"receipt-1\"", Requests.Single(line => line.Contains("-> 175")));
        Assert.True(RunUntil(() => StandInStore.ConfirmedProductIds.Contains("com.example.diamonds100")));
        Assert.True(RunUntil(() => Shown("DiamondValue") == "150"));
    }
}
