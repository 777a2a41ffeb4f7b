using PluginWrappers.IAPs.Enum;

namespace PluginWrappers.IAPs.Data
{
    /// <summary>
    /// A product the shop sells, by its store SKU.
    /// </summary>
    public class ShopPurchaseData
    {
        public string SKU { get; set; }
        public EProductType ProductType { get; set; }
    }
}
