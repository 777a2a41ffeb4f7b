using System;
using System.Collections.Generic;
using PluginWrappers.IAPs.Data;
using PluginWrappers.IAPs.Interfaces;
using UnityEngine.Purchasing;

namespace PluginWrappers.IAPs.UnityIAP
{
    /// <summary>
    /// Sells the shop's products through Unity IAP and hands what the store delivers to PurchaseController.
    /// </summary>
    public class UnityIAPController : IIAPController, IStoreListener
    {
        private readonly PurchaseController _purchaseController;

        private IStoreController _storeController;
        private IExtensionProvider _extensions;
        private Action<bool> _onPurchased;

        public UnityIAPController(PurchaseController purchaseController)
        {
            _purchaseController = purchaseController;
        }

        public bool IsRestoringPurchases { get; private set; }
        public bool IsInitialized => _storeController != null;

        public void Initialize(IEnumerable<ShopPurchaseData> sku)
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var data in sku)
            {
                // EProductType keeps Unity IAP's order of product types.
                builder.AddProduct(data.SKU, (ProductType)data.ProductType);
            }

            UnityPurchasing.Initialize(this, builder);
        }

        public void RegisterPurchase(IPurchasedItem purchasedItem)
        {
            _purchaseController.Register(purchasedItem);
        }

        public void Restore(Action<bool> result)
        {
            if (!IsInitialized)
            {
                result?.Invoke(false);
                return;
            }

            IsRestoringPurchases = true;
            _extensions.GetExtension<IAppleExtensions>().RestoreTransactions(restored =>
            {
                IsRestoringPurchases = false;
                result?.Invoke(restored);
            });
        }

        public void GetPrice(string productID, Action<bool, string> onPriced)
        {
            var price = _storeController?.products.WithID(productID)?.metadata.localizedPriceString;
            onPriced?.Invoke(!string.IsNullOrEmpty(price), price);
        }

        public void Purchase(string productID, Action<bool> onPurchased)
        {
            if (!IsInitialized)
            {
                onPurchased?.Invoke(false);
                return;
            }

            // The store answers through ProcessPurchase or OnPurchaseFailed.
            _onPurchased = onPurchased;
            _storeController.InitiatePurchase(productID);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _storeController = controller;
            _extensions = extensions;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent)
        {
            _purchaseController.Grant(purchaseEvent.purchasedProduct.definition.id);
            AnswerPurchase(true);
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            AnswerPurchase(false);
        }

        public void Dispose()
        {
            _storeController = null;
            _extensions = null;
        }

        // A restored product comes through ProcessPurchase too, with no purchase waiting for an answer.
        private void AnswerPurchase(bool purchased)
        {
            var onPurchased = _onPurchased;
            _onPurchased = null;
            onPurchased?.Invoke(purchased);
        }
    }
}
