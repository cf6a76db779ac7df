// Stand-in for Unity IAP (UnityEngine.Purchasing), written for this project. It is a billing
// stand-in: every purchase answers unpaid (OnPurchaseFailed) unless a test's own call has set
// ApprovePurchases. Products report 0.99 USD ("$0.99").
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, UserCancelled, PaymentDeclined, Unknown }

    public interface IPurchasingModule { }
    public interface IExtensionProvider { }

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
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();
        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new Product { definition = new ProductDefinition { id = id, type = type } });
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class ProductMetadata
    {
        /// <summary>
        /// Every product reports this same price, whatever the store would list.
        /// </summary>
        public string localizedPriceString = "$0.99";
        public decimal localizedPrice = 0.99m;
        public string isoCurrencyCode = "USD";
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata = new ProductMetadata();
        public bool availableToPurchase = true;
        public bool hasReceipt;
    }

    public class ProductCollection
    {
        internal List<Product> all;
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public static class UnityPurchasing
    {
        /// <summary>Only a test's own call sets this; nothing in the program does.</summary>
        public static bool ApprovePurchases;
        static Controller last;

        /// <summary>
        /// Calls OnInitialized straight away, before Initialize returns, and never calls
        /// OnInitializeFailed; Unity IAP answers later and can fail.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            last = new Controller { listener = listener, products = new ProductCollection { all = builder.products } };
            listener.OnInitialized(last, new Extensions());
        }

        internal static void Reset()
        {
            ApprovePurchases = false;
            if (last != null) foreach (var p in last.products.all) p.hasReceipt = false;
        }

        class Extensions : IExtensionProvider { }

        class Controller : IStoreController
        {
            internal IStoreListener listener;
            public ProductCollection products { get; set; }

            public void InitiatePurchase(Product product)
            {
                if (!ApprovePurchases)
                {
                    Console.WriteLine("[Store] purchase of " + product.definition.id + " not paid");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                Console.WriteLine("[Store] purchase of " + product.definition.id + " approved");
                // The result of ProcessPurchase is dropped, so nothing waits on a Pending answer;
                // Unity IAP keeps a pending purchase open until it is confirmed.
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                if (product.definition.type == ProductType.NonConsumable) product.hasReceipt = true;
            }
        }
    }
}
