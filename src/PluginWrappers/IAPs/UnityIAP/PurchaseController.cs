using System.Collections.Generic;
using System.Linq;
using PluginWrappers.IAPs.Interfaces;

namespace PluginWrappers.IAPs.UnityIAP
{
    /// <summary>
    /// Holds the registered items and grants each one whose SKU the store delivers, bought or restored.
    /// </summary>
    public class PurchaseController
    {
        private readonly List<IPurchasedItem> _items = new List<IPurchasedItem>();

        public void Register(IPurchasedItem purchasedItem)
        {
            _items.Add(purchasedItem);
        }

        public void Grant(string sku)
        {
            foreach (var item in _items.Where(i => i.SKU == sku).ToList())
            {
                item.OnPurchased();
            }
        }
    }
}
