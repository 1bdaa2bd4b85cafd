/*
 * Connects the market's bundle catalogue to Unity IAP and settles purchases with the game server.
 * InitializePurchasing registers consumable bundles, and Unity IAP then calls OnInitialized, which
 * stores the static references that every other method checks. BuyProductID starts a checkout, and
 * ProcessPurchase only queues the result and leaves it pending. Later, while scene 1 is active,
 * Update unpacks each receipt, sends it to MarketManager and confirms the purchase once the server
 * reports success. Failures close the loading panel and raise a cancel event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Serialization;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing.Extension;

public class Purchaser : Singleton<Purchaser>, IStoreListener
    {


        private static IStoreController m_StoreController;          // The Unity Purchasing system.
        private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

        private List<PurchaseEventArgs> purchaseList = new List<PurchaseEventArgs>();

        private MarketDataTemplate.MarketConfig market;

        public void InitializePurchasing(MarketDataTemplate.MarketConfig market)
        {
            // Both checks stop a second initialization; the references are static, so this holds
            // across instances.
            if (m_StoreController != null)
            {
                return;
            }
            
            if (IsInitialized())
            {
                return;
            }

            this.market = market;

            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            
            for (int i = 0; i < market.bundleproducts.Count; i++)
            {
                // Only bundles with purchase type 1 go to the store. Each is registered under its
                // iOS name, which maps to the iOS name on the App Store and the Android name on
                // Google Play. Product IDs seen later are therefore iOS names, which
                // FindBundleProduct relies on.
                if (market.bundleproducts[i].purchase.purchasetype != 1) continue;
                
                builder.AddProduct(market.bundleproducts[i].name.ios, ProductType.Consumable, new IDs { { market.bundleproducts[i].name.ios,  AppleAppStore.Name },
                    { market.bundleproducts[i].name.android, GooglePlay.Name }});
            }
            
            UnityPurchasing.Initialize(this, builder);
        }

        public string GetIAPPrice(string productid)
        {
            // Returns sentinels for the UI: "NaN" before initialization, "Delete" for an ID the
            // store doesn't know, and otherwise the store's localized price text.
            if(!IsInitialized())
            {  
                return "NaN";
            }

            Product product = m_StoreController.products.WithID(productid);

            if(product == null)
                return "Delete";
            
            return product.metadata.localizedPriceString;
        }


        public bool IsInitialized()
        {
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }


        /// <summary>
        /// Does nothing when IAP isn't ready or the product can't be bought. Otherwise it logs a
        /// checkout event with the matching bundle, starts the store purchase and shows a loading
        /// popup that the purchase result later closes.
        /// </summary>
        public void BuyProductID(string productId)
        {
            if (IsInitialized())
            {
                // Lookup the product definition from Unity Purchasing's product catalog.
                Product product = m_StoreController.products.WithID(productId);

                // If the product exists and is available for purchase, initiate the purchase.
                if (product != null && product.availableToPurchase)
                {
                    MarketDataTemplate.Bundleproduct bp = FindBundleProduct(product.definition.id);
                    
                    DataEventManager.Instance.SetDataEvent(DataEventType.IAP_CHECKOUT,
                        new DataEventArgs()
                        {
                            extraInfo = bp
                        });
                    
                    m_StoreController.InitiatePurchase(product);
                    
                    BaseUIManager.Instance.ShowLoadingPopUp();
                }
            }
        }

        /// <summary>
        /// Searches linearly by iOS name and returns null when no bundle matches.
        /// </summary>
        MarketDataTemplate.Bundleproduct FindBundleProduct(string iosname)
        {
            for (int i = 0; i < market.bundleproducts.Count; i++)
            {
                if(market.bundleproducts[i].name.ios != iosname) continue;
                
                return market.bundleproducts[i];
            }

            return null;
        }
        
        // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google.
        // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
        public void RestorePurchases()
        {
            // If Purchasing has not yet been set up, stop restoring.
            if (!IsInitialized())
            {
                return;
            }

            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer || 
                Application.platform == RuntimePlatform.OSXPlayer)
            {

                // Fetch the Apple store-specific subsystem.
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
                // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
                apple.RestoreTransactions((result) => {
                    // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                    // no purchases are available to be restored.
                });
            }
        }

        //  
        // --- IStoreListener
        //
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Purchasing has succeeded initializing. Collect our Purchasing references.

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;
            
            // Announces readiness only after both references are set, so IsInitialized is already
            // true for listeners.
            EventManager.Instance.MarketInitialized();
        }


        public void OnInitializeFailed(InitializationFailureReason error)
        {
        }

        public void Update()
        {
            // Purchases go to the server only while build index 1 is active; in any other scene
            // they stay queued and pending.
            if (purchaseList.Count == 0)
            {
                return;
            }

            if (SceneManager.GetActiveScene().buildIndex != 1)
            {
                return;
            }

            for (int i = 0; i < purchaseList.Count; i++)
            {
                PurchaseEventArgs args = purchaseList[i];
                
                MarketDataTemplate.Bundleproduct bp = FindBundleProduct(args.purchasedProduct.definition.id);

                
                
                string receipt = purchaseList[i].purchasedProduct.receipt;
                // Unity IAP's unified receipt is JSON with Store and Payload fields. On Google
                // Play the payload is itself JSON holding the signed purchase data and its
                // signature. Other stores leave both empty and send only the payload.
                var map = (Dictionary<string, System.Object>)UnityEngine.Purchasing.MiniJson.JsonDecode(receipt);
                
                string store = (string)map["Store"];
                string payload = (string)map["Payload"];
                
                string signedData = string.Empty;
                string signature = string.Empty;

                if (store == GooglePlay.Name)
                {
                    var payloaddetails = (Dictionary<string, System.Object>)UnityEngine.Purchasing.MiniJson.JsonDecode(payload);
                    signedData = (string)payloaddetails["json"];
                    signature = (string)payloaddetails["signature"];
                }

                
                // BundleId is fixed at 0; the bundle is identified by ProductId and ProductName
                // instead.
                var bpData = new MarketDataTemplate.InAppPurchaseData()
                {
                    BundleId = 0,
                    ProductId = bp.id,
                    Device = Singleton<SocketTCP>.Instance.GetComponent<LoginManager>().GetDeviceTypeString(),
                    ProductName = bp.name.ios,
                    Signature = signature,
                    SignedData = signedData,
                    ReceiptData = payload
                };

                // Each callback captures its own args, which is declared inside the loop, so the
                // right product is confirmed. Without success the purchase isn't confirmed and
                // stays pending in the store.
                MarketManager.Instance.BudleBuyResponse(bp, bpData, success =>
                {
                    BaseUIManager.Instance.DeactivatePanel(EMenu.loading);
                    
                    if (success)
                    {
                        m_StoreController.ConfirmPendingPurchase(args.purchasedProduct);
                    }
                });
            }
            
            // Clears the queue after every entry has been handed to the server; the callbacks
            // don't need the list.
            purchaseList.Clear();
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            purchaseList.Add(args);
            
            // Pending keeps the transaction open, so it completes only through
            // ConfirmPendingPurchase after the server has checked it.
            return PurchaseProcessingResult.Pending;
        }


        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            MarketDataTemplate.Bundleproduct bp = FindBundleProduct(product.definition.id);

            // Closes the loading panel opened by BuyProductID and logs the cancel with the bundle
            // and the name of the failure reason.
            BaseUIManager.Instance.DeactivatePanel(EMenu.loading);

            DataEventManager.Instance.SetDataEvent(DataEventType.IAP_CANCELLED,
                new DataEventArgs()
                {
                    extraInfo = bp,
                    StringValue = failureReason.ToString()
                });
        }
    }
