using System;
using System.Collections.Generic;
using PluginWrappers.IAPs.Data;

namespace PluginWrappers.IAPs.Interfaces
{
    public interface IIAPController : IDisposable
    {
        bool IsRestoringPurchases { get; }
        bool IsInitialized { get; }

        void Initialize(IEnumerable<ShopPurchaseData> sku);
        void RegisterPurchase(IPurchasedItem purchasedItem);
        void Restore(Action<bool> result);
        void GetPrice(string productID, Action<bool, string> onPriced);
        void Purchase(string productID, Action<bool> onPurchased);
    }
}
