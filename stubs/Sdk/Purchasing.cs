// Stand-in for Unity IAP (UnityEngine.Purchasing) and the store behind it. The billing stand-in answers unpaid:
// a purchase fails and a restore restores nothing, unless a test's own call lets it pay (AllowPaymentForTest).
using System;
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public class Product
    {
        public Product(string id) { definition = new ProductDefinition { id = id }; }
        public ProductDefinition definition { get; }
    }
    public class ProductDefinition { public string id; }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public class IAPButton : MonoBehaviour
    {
        public string productId;
        public UnityEvent<Product> onPurchaseComplete = new UnityEvent<Product>();
        public UnityEvent<Product, PurchaseFailureReason> onPurchaseFailed = new UnityEvent<Product, PurchaseFailureReason>();

        // The button's click: asks the store, then calls the events that the scene wired.
        public void PurchaseProduct()
        {
            var product = new Product(productId);
            PurchaseFailureReason? failure = IAPButtonStoreManager.Instance.Purchase(productId);
            if (failure == null) onPurchaseComplete.Invoke(product);
            else onPurchaseFailed.Invoke(product, failure.Value);
        }

        public class IAPButtonStoreManager : IExtensionProvider, IAppleExtensions
        {
            public static IAPButtonStoreManager Instance { get; } = new IAPButtonStoreManager();
            bool pays;
            PurchaseFailureReason refusal = PurchaseFailureReason.PaymentDeclined;

            public IExtensionProvider ExtensionProvider => this;
            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
            public void RestoreTransactions(Action<bool> callback) { callback(true); }

            internal PurchaseFailureReason? Purchase(string id) { return pays ? (PurchaseFailureReason?)null : refusal; }

            // Only a test's own call makes the store pay, or fail with another reason.
            public void AllowPaymentForTest(bool pay, PurchaseFailureReason reason = PurchaseFailureReason.PaymentDeclined) { pays = pay; refusal = reason; }
        }
    }
}
