// Stand-in of Unity IAP (UnityEngine.Purchasing, UnityEngine.Purchasing.Extension): a billing stand-in that reaches
// no store. It answers unpaid: initialization succeeds with the configured products, and every purchase fails
// with PaymentDeclined, unless a test's own call to StandInStore.NextPurchasePays sets the next one to pay.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    /// <summary>A product's id in each store, filled by a collection initializer: { { id, store }, ... }.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> idByStore = new Dictionary<string, string>();

        public void Add(string id, string store) => idByStore[store] = id;

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => idByStore.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ProductDefinition
    {
        public readonly string id;
        public readonly ProductType type;

        internal ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public readonly string localizedPriceString;

        internal ProductMetadata(string localizedPriceString) => this.localizedPriceString = localizedPriceString;
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase { get; }
        public string receipt { get; internal set; }

        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> all;

        internal ProductCollection(List<Product> all) => this.all = all;

        /// <summary>The product with this id, or null.</summary>
        public Product WithID(string id) => all.Find(product => product.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        internal PurchaseEventArgs(Product purchasedProduct) => this.purchasedProduct = purchasedProduct;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Answers OnInitialized on the next frame, with a store holding the builder's products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, builder);
            store.Answer(() => listener.OnInitialized(store, store));
        }
    }

    /// <summary>
    /// The stand-in's store. A purchase is answered on the next frame (a coroutine on the listener when it is a
    /// MonoBehaviour, else at once), as a store answers later: OnPurchaseFailed(PaymentDeclined), or, only when a
    /// test has called NextPurchasePays, ProcessPurchase with a product carrying that test's receipt.
    /// </summary>
    public sealed class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private const string Price = "$0.99";

        private static string nextReceipt;
        private static readonly List<string> confirmed = new List<string>();

        private readonly IStoreListener listener;

        public ProductCollection products { get; }

        internal StandInStore(IStoreListener listener, ConfigurationBuilder builder)
        {
            this.listener = listener;
            products = new ProductCollection(builder.products.ConvertAll(definition => new Product(definition, new ProductMetadata(Price))));
        }

        /// <summary>For tests only: the next InitiatePurchase pays, delivering a product with this receipt.</summary>
        public static void NextPurchasePays(string receiptJson) => nextReceipt = receiptJson;

        /// <summary>Ids of the products whose pending purchase was confirmed, in order.</summary>
        public static IReadOnlyList<string> ConfirmedProductIds => confirmed;

        public void InitiatePurchase(Product product)
        {
            string receipt = nextReceipt;
            nextReceipt = null;
            Answer(() =>
            {
                if (receipt == null)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.receipt = receipt;
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            });
        }

        public void ConfirmPendingPurchase(Product product) => confirmed.Add(product.definition.id);

        public T GetExtension<T>() => this is T extension ? extension : default;

        /// <summary>There is nothing to restore: the restore succeeds and no purchase follows.</summary>
        public void RestoreTransactions(Action<bool> callback) => callback(true);

        internal void Answer(Action answer)
        {
            if (listener is MonoBehaviour behaviour)
            {
                behaviour.StartCoroutine(NextFrame(answer));
            }
            else
            {
                answer();
            }
        }

        private static IEnumerator NextFrame(Action answer)
        {
            yield return null;
            answer();
        }
    }
}

namespace UnityEngine.Purchasing.Extension
{
    /// <summary>A namespace is seen from another assembly only if a type is in it; src imports this one and uses nothing.</summary>
    internal static class NamespaceMarker
    {
    }
}
