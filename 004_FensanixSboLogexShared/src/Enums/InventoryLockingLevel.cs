namespace Fensanix.Sbo.Logex.Shared.Enums
{
    /// <summary>
    /// Level of detail at which stock is locked; cast by value to the data layer's
    /// TordeniaInventoryLockingLevel.
    /// </summary>
    public enum InventoryLockingLevel
    {
        None,
        ItemQuality,
        ItemBatchNumberBestBeforeDate,
        ItemLUID,
        ItemDetail
    }
}
