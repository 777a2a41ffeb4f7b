/*
 * Lazily created single access point for in-app purchases. Each member passes its call to an inner
 * controller built around a purchase controller. Initialize is skipped once the inner controller
 * reports itself initialized, so repeated calls do not register products again. Purchase wraps the
 * caller's callback so that an analytics event can follow it.
 */
using System;
using System.Collections.Generic;
using PluginWrappers.IAPs.Data;
using PluginWrappers.IAPs.Interfaces;
using UnityEngine.Analytics;

namespace PluginWrappers.IAPs.UnityIAP
{
    public class UnityIAPSingletone : IIAPController, IDisposable
    {
        private static UnityIAPSingletone _instance;
        
        private readonly IIAPController _controller;

        private UnityIAPSingletone()
        {
            _controller = new UnityIAPController(new PurchaseController());
        }

        /// <summary>
        /// The ??= operator creates the instance on first read and returns the same one afterwards.
        /// The constructor is private, so this is the only way to obtain one.
        /// </summary>
        public static UnityIAPSingletone Instance => _instance ??= new UnityIAPSingletone();

        public bool IsRestoringPurchases => _controller.IsRestoringPurchases;
        public bool IsInitialized => _controller.IsInitialized;

        public void Initialize(IEnumerable<ShopPurchaseData> sku)
        {
            if (IsInitialized)
            {
                return;
            }

            _controller.Initialize(sku);
        }

        public void RegisterPurchase(IPurchasedItem purchasedItem)
        {
            _controller.RegisterPurchase(purchasedItem);
        }
        
        public void Restore(Action<bool> result)
        {
            _controller.Restore(result);
        }

        public void GetPrice(string productID, Action<bool, string> onPriced)
        {
            _controller.GetPrice(productID, onPriced);
        }

        public void Purchase(string productID, Action<bool> onPurchased)
        {
            // onPurchased may be null; the analytics event still fires for a completed purchase.
            _controller.Purchase(productID, purchased =>
            {
                onPurchased?.Invoke(purchased);

                // Sent after the caller's callback, and only for a completed purchase.
                if (purchased)
                {
                    Analytics.CustomEvent("iap_buyed", new Dictionary<string, object>
                    {
                        { "productID", productID }
                    });
                }
            });
        }

        /// <summary>
        /// Passes disposal to the inner controller; the static _instance field is left as it is.
        /// </summary>
        public void Dispose()
        {
            _controller.Dispose();
        }
    }
}
