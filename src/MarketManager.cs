/*
 * Loads the store's bundle list and sends bundle purchases over the shared TCP socket.
 * CheckMarketConfigForNewVersion either requests a fresh config (action 166) or parses the cached
 * copy. Both paths set up purchasing and clear the config step in DataLoader. BudleBuyResponse
 * wraps SendBuyBundleRequest (action 175). From the reply it reports success or failure, logs data
 * events, plays sounds and passes the earnings to EventManager. Socket replies are moved onto
 * Unity's main thread before any of this runs.
 */
using UnityEngine.UI;
using FunRaceSounds;
using System;
using System.Collections.Generic;
using MarketDataTemplate;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Pair of texts in English and Turkish; Reward.languages in MarketData is read into it.
/// </summary>
public class Languages
{
    public string en;
    public string tr;
}

public class MarketManager
{
    private ConfigController marketConfigController;
    private static readonly MarketManager instance = new MarketManager();
    const int marketConfigAction = 166;
    private MarketConfig marketConfig;
    public MarketManager()
    {
        // The cached market config is stored under this name and file. Its stored configVersion is
        // what the server's version is compared against.
        marketConfigController = new ConfigController("marketConfig", "marketConfig.txt");
    }

    public static MarketManager Instance
    {
        get
        {
            return instance;
        }
    }

    public void CheckMarketConfigForNewVersion(uint serverVersion)
    {
        // Any mismatch triggers a server fetch, whether the server version is older or newer; only
        // an equal version reuses the cached text.
        if (serverVersion != marketConfigController.configVersion)
        {
            // GET MARKET CONFIG
            GetMarketConfig();
        }
        else
        {
            // parse market config
            ParseMarketConfig(marketConfigController.LoadConfig(), false);
        }
    }

    private void GetMarketConfig()
    {
        // The listener is registered before the request is sent, so it is already in place when
        // the reply comes.
        SocketTCP.Instance.Listen(marketConfigAction, (int action, string response) =>
        {
            // The socket callback is handed to the main-thread dispatcher, so parsing and the
            // Unity calls that follow run on Unity's main thread.
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                ParseMarketConfig(response, true);
            });
        });
        SocketTCP.Instance.SendByte(marketConfigAction);
    }

    private void ParseMarketConfig(string response, bool fromServer)
    {
        marketConfig = JsonConvert.DeserializeObject<MarketConfig>(response);

        // Purchasing is set up from cached and fresh configs alike.
        Purchaser.Instance.InitializePurchasing(marketConfig);

        if (fromServer)
        {
            // Saving and the version update come before the status check, so they happen whatever
            // the status is. A later equal version then reloads this same text from the cache.
            marketConfigController.SaveConfig(response);
            marketConfigController.configVersion = marketConfig.version;
            if (!marketConfig.status.Equals("ok"))
            {
                // status : no means something wrong with action no or err code is not equal to zero
                // DATA COLLECT USER EVENT
                DataEventManager.Instance.SetDataEvent(DataEventType.ERROR, new DataEventArgs
                {
                    extraInfo = new ErrorDataStruct
                    {
                        Subgroup = "loading",
                        ActionNumber = marketConfigAction.ToString(),
                        FunctionName = "MarketManager.ParseMarketConfig",
                        ErrorDetail = response
                    }
                });
                // DATA COLLECT USER EVENT
            }
        }

        // This runs for both cached and fresh configs and marks the market-config step as done in
        // the loader.
        DataLoader.instance.RemoveConfigAction(marketConfigAction);
    }

    public List<Bundleproduct> GetBundleProducts()
    {
        // Returns null until a config has been parsed.
        if (marketConfig != null)
        {
            return marketConfig.bundleproducts;
        }
        else return null;
    }

    public void SendBuyBundleRequest(Bundleproduct bundleproduct, InAppPurchaseData iapPurchaseData, Action<string> callback)
    {
        // This default request serves non-IAP buys. Only the product id, the device type and the
        // iOS product name are filled in; BundleId is 0 and the signature fields are empty.
        InAppPurchaseData purchaseData = new InAppPurchaseData
        {
            BundleId = 0,
            ProductId = bundleproduct.id,
            Device = SocketTCP.Instance.GetComponent<LoginManager>().GetDeviceTypeString(),
            ProductName = bundleproduct.name.ios,
            Signature = string.Empty,
            SignedData = string.Empty,
            ReceiptData = string.Empty
        };


        // Caller-supplied IAP data replaces the default as a whole, including its ProductId.
        if (iapPurchaseData != null)
        {
            purchaseData = iapPurchaseData;
        }

        if (bundleproduct.purchase.purchasetype == 1)
        { // IAP PURCHASE
        }

        string buyJson = JsonConvert.SerializeObject(purchaseData);

        // The reply to action 175 goes to the callback on the main thread; a null callback is
        // simply skipped.
        SocketTCP.Instance.Listen(175, (int action, string response) =>
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                if (callback != null)
                {
                    callback(response);
                }
            });
        }, true);
        SocketTCP.Instance.SendJson(175, buyJson);
    }

    public void BudleBuyResponse(Bundleproduct bundleproduct, InAppPurchaseData iapPurchaseData = null, Action<bool> successCallback = null)
    {
        Instance.SendBuyBundleRequest(bundleproduct, iapPurchaseData, (string response) =>
        {
            bool isChestPurchase = false;
            // The reply is read as a ChestReward. A status of "ok" takes the success path; any
            // other status takes the error path.
            var bundleReward = JsonConvert.DeserializeObject<ChestReward>(response);

            if (bundleReward.status == "ok")
            {
                if (successCallback != null)
                {
                    successCallback(true);
                }

                // purchasePrice stays 0 for gold (2) and IAP (1) purchases. Only diamond purchases
                // (3) carry a price into the earning data: a diamond bundle priced 50 passes 50 to
                // SetEarningData.
                float purchasePrice = 0;
                switch (bundleproduct.purchase.purchasetype)
                {
                    case 3: // diamond purchase
                        purchasePrice = bundleproduct.purchase.price;
                        isChestPurchase = true;
                        // Only the first reward decides which analytics event is sent: chest or
                        // gold. Other reward types log nothing here.
                        switch (bundleproduct.rewards[0].type)
                        {
                            case (int)RewardType.Chest: // diamond purchased chest
                                DataEventManager.Instance.SetDataEvent(DataEventType.CHEST_PURCHASE, new DataEventArgs
                                {
                                    StringValue = bundleproduct.rewards[0].value.ToString(),
                                    IntegerValue = (int)purchasePrice,
                                    extraInfo = bundleReward
                                });
                                DataEventManager.Instance.SetDataEvent(DataEventType.CHEST_PURCHASED_FROM_STORE, new DataEventArgs
                                {
                                    StringValue = "store",
                                    extraInfo = bundleproduct.rewards[0].value
                                });
                                break;
                            case (int)RewardType.Gold: // purchase via diamond
                                DataEventManager.Instance.SetDataEvent(DataEventType.PURCHASE_VIA_DIAMOND, new DataEventArgs
                                {
                                    // diamond / item_id
                                    StringValue = purchasePrice.ToString(),
                                    IntegerValue = bundleproduct.id,
                                    extraInfo = bundleReward
                                });
                                break;
                        }
                        break;

                    case 2: // gold purchase
                        purchasePrice = 0;
                        break;

                    case 1: // iap purchase
                        purchasePrice = 0;

                        break;
                }

                // play purchase success sound
                AudioController.Instance.PlayUISound(SoundTypes.purchaseSuccess);

                // isChestPurchase is set for every diamond purchase, whatever the reward type. The
                // market-reward and in-app-purchase events are therefore sent only for non-diamond
                // purchase types.
                if (!isChestPurchase)
                {
                    // DATA COLLECT USER REWARD
                    DataEventManager.Instance.SetDataEvent(DataEventType.REWARD_EARNED_FROM_MARKET, new DataEventArgs
                    {
                        // pack id
                        IntegerValue = bundleproduct.id,
                        extraInfo = bundleReward
                    });
                    DataEventManager.Instance.SetDataEvent(DataEventType.IN_APP_PURCHASE, new DataEventArgs
                    {
                        extraInfo = bundleproduct
                    });
                    // DATA COLLECT USER REWARD
                }

                // Market chest open as ADS chest open
                EventManager.Instance.ChestOpenRequestSended();
                // A chest reward looks up its chest type's image for the earning display; any
                // other reward passes an empty image name.
                if (bundleproduct.rewards[0].type == (int)RewardType.Chest)
                {
                    var reward = bundleproduct.rewards[0];
                    DataEventManager.Instance.SetDataEvent(DataEventType.REWARD_EARNED_FROM_CHEST_OPEN, new DataEventArgs
                    {
                        StringValue = "marketChest", // same as ChestManager.GetChestSourceName,
                        IntegerValue = (int)reward.value, // same as ChestReward.id
                        extraInfo = bundleReward // same as ChestReward
                    });
                    EventManager.Instance.SetEarningData(bundleReward, purchasePrice, ChestManager.Instance.GetChestTypeFromID((int)reward.value).imageName);
                }
                else
                {
                    EventManager.Instance.SetEarningData(bundleReward, purchasePrice, string.Empty);
                }
            }
            else
            {
                // Only the "error" status reports failure to the caller and logs IAP errors. Every
                // non-ok status still goes on to the errcode check below.
                if (bundleReward.status == "error")
                {
                    if (successCallback != null)
                    {
                        successCallback(false);
                    }

                    // When no IAP data was given, the logged payload is built the same way as the
                    // default request.
                    if (iapPurchaseData == null)
                    {
                        iapPurchaseData = new InAppPurchaseData
                        {
                            BundleId = 0,
                            ProductId = bundleproduct.id,
                            Device = SocketTCP.Instance.GetComponent<LoginManager>().GetDeviceTypeString(),
                            ProductName = bundleproduct.name.ios,
                            Signature = string.Empty,
                            SignedData = string.Empty,
                            ReceiptData = string.Empty
                        };
                    }

                    string iapJson = JsonConvert.SerializeObject(iapPurchaseData);

                    if (bundleproduct.purchase.purchasetype == 1)
                    {
                        DataEventManager.Instance.SetDataEvent(DataEventType.IAP_ERROR, new DataEventArgs
                        {
                            IntegerValue = 175, // buy bundle action number
                            StringValue = iapJson,
                            extraInfo = bundleReward
                        });
                    }
                } 

                // The raw reply is read a second time as a string map to get "errcode"; the
                // indexer throws if that key is missing.
                var responseJson = JsonConvert.DeserializeObject<Dictionary<string, string>>(response);
                var errorCode = responseJson["errcode"];
                // Code "32" means there are not enough diamonds. For example, a price of 120 with
                // 45 diamonds owned shows "You need 75" in the popup.
                if (errorCode == "32")
                {
                    AudioController.Instance.PlayUISound(SoundTypes.inactiveButtonDown);
                    string missingDiamonds = (bundleproduct.purchase.price - UserManager.Instance.GetDiamondCount()).ToString();
                    var message = "You need <color=#1BEFFF>" + missingDiamonds + "<sprite=1>Diamonds</color>!";

                            
                    /* show no diamond to buy message */
                    EventManager.Instance.SetSpecialPopupMessage(popupResponse =>
                    {
                    }, PopupBase.PopupType.InsufficientFundsDiamond, message); // InsufficientFundsDiamond
                    // Relabels button 1 of the popup that was just opened as "Ok".
                    MessagePanelManager.instance.ChangeLastPopupButtonText(1, "Ok");
                }
            }
        });
    }
}
