using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PurchaseTests : GameTest
{
    public PurchaseTests()
    {
        // Purchaser keeps the store in statics, set once per run of the app: each test is a new run.
        foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
        {
            typeof(Purchaser).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }

    [Fact]
    public void AStorePurchaseLeftUnpaidGrantsNothing()
    {
        var events = new List<DataEventType>();
        DataEventManager.DataEventDelegate record = (type, args) => events.Add(type);
        DataEventManager.OnDataEventSetted += record;
        StartGame(() => new GameObject("UI").AddComponent<BaseUIManager>());
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1 && Purchaser.Instance.IsInitialized()));
        int diamonds = UserManager.Instance.GetDiamondCount();

        Purchaser.Instance.BuyProductID("com.example.diamonds100");
        RunUntil(() => events.Contains(DataEventType.IAP_CANCELLED), 5);
        EngineLoop.Run(1f);
        DataEventManager.OnDataEventSetted -= record;

        Assert.Contains(DataEventType.IAP_CHECKOUT, events);
        Assert.Contains(DataEventType.IAP_CANCELLED, events);
        Assert.Equal(diamonds, UserManager.Instance.GetDiamondCount());
        Assert.Empty(UnityEngine.Purchasing.StandInStore.ConfirmedProductIds);
    }
}
