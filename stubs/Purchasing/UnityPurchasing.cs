// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service that is not rebuilt: only the members
// UnityIAPController calls. Its store answers unpaid: a purchase fails as declined, a restore restores
// nothing and no product has a price. Only a test's own call sets StandInBilling.Pays or a price.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public static class StandInBilling
    {
        public static bool Pays;
        public static readonly Dictionary<string, string> Prices = new Dictionary<string, string>();
    }

    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
        ProductUnavailable
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public sealed record ProductDefinition(string id, ProductType type);

    public sealed record ProductMetadata(string localizedPriceString);

    public sealed record PurchaseEventArgs(Product purchasedProduct);

    public sealed class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata => new ProductMetadata(StandInBilling.Prices.GetValueOrDefault(definition.id));
    }

    public sealed class ProductCollection
    {
        internal List<Product> All;

        public Product WithID(string id) => All.Find(p => p.definition.id == id);
    }

    public sealed class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public sealed class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Console.WriteLine($"Unity IAP: initialized with {builder.Products.Count} product(s)");
            var store = new Store(listener, builder.Products.Select(d => new Product(d)).ToList());
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>
    /// Answers at once. Keeps what was paid for, other than consumables, and hands it on again on restore.
    /// </summary>
    internal sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener _listener;
        private readonly List<Product> _owned = new List<Product>();

        public Store(IStoreListener listener, List<Product> products)
        {
            _listener = listener;
            this.products = new ProductCollection { All = products };
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(string productId)
        {
            var product = products.WithID(productId);
            if (product == null || !StandInBilling.Pays)
            {
                _listener.OnPurchaseFailed(product,
                    product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined);
                return;
            }

            if (product.definition.type != ProductType.Consumable)
            {
                _owned.Add(product);
            }

            _listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() => (T)(object)this;

        public void RestoreTransactions(Action<bool> callback)
        {
            foreach (var product in _owned)
            {
                _listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            callback(true);
        }
    }
}
