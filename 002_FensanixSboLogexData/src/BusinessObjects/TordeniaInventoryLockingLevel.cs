namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    /// <summary>
    /// Level of detail at which stock is locked.
    /// </summary>
    public enum TordeniaInventoryLockingLevel
    {
        None,
        ItemQuality,
        ItemBatchNumberBestBeforeDate,
        ItemLUID,
        ItemDetail
    }
}
