// Stand-in for Unity IAP (UnityEngine.Purchasing): a store whose billing answers unpaid unless a test approved the purchase; no network.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
    }

    public class ProductDefinition
    {
        public string id;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        /// <summary>The product with this id, or null when unknown.</summary>
        public Product WithID(string id)
        {
            foreach (Product p in all)
                if (p.definition != null && p.definition.id == id) return p;
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.Add(new ProductDefinition { id = id });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static readonly List<string> approvals = new List<string>();

        /// <summary>Connects to the store at once: OnInitialized with the added products, all on sale.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StoreController controller = new StoreController(listener);
            foreach (ProductDefinition d in builder.definitions)
                controller.products.all.Add(new Product { definition = d, availableToPurchase = true });
            listener.OnInitialized(controller, new ExtensionProvider());
        }

        /// <summary>
        /// For tests only (no such call in the real store): lets the next purchase of this product
        /// be paid. Each approval is used up by one purchase; without one, billing declines.
        /// </summary>
        public static void ApprovePurchase(string productId) { approvals.Add(productId); }

        sealed class StoreController : IStoreController
        {
            readonly IStoreListener listener;
            readonly ProductCollection collection = new ProductCollection();

            public StoreController(IStoreListener listener) { this.listener = listener; }

            public ProductCollection products { get { return collection; } }

            /// <summary>Bills at once: ProcessPurchase when a test approved it, else OnPurchaseFailed(PaymentDeclined).</summary>
            public void InitiatePurchase(Product product)
            {
                if (approvals.Remove(product.definition.id))
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        sealed class ExtensionProvider : IExtensionProvider
        {
            public T GetExtension<T>() where T : IStoreExtension
            {
                object apple = new AppleExtensions();
                return apple is T found ? found : default(T);
            }
        }

        /// <summary>No earlier purchases are kept anywhere, so a restore finds nothing and succeeds.</summary>
        sealed class AppleExtensions : IAppleExtensions
        {
            public void RestoreTransactions(Action<bool> callback) { callback(true); }
        }
    }
}
