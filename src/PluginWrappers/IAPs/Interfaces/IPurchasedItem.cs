namespace PluginWrappers.IAPs.Interfaces
{
    /// <summary>
    /// What the shop registers for a product: granted through OnPurchased when the store delivers its SKU.
    /// </summary>
    public interface IPurchasedItem
    {
        string SKU { get; }

        void OnPurchased();
    }
}
