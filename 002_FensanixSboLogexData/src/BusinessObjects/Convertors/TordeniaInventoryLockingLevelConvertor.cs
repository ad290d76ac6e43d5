namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Convertors
{
    using Foundation.Data.Sbo.BusinessObjects.Convertors;

    /// <summary>
    /// Stored codes of the inventory locking level; SboCommands sorts on 'Q' and the production
    /// integration reads 'D'.
    /// </summary>
    public class TordeniaInventoryLockingLevelConvertor : TordeniaEnumConvertor<TordeniaInventoryLockingLevelConvertor, TordeniaInventoryLockingLevel>
    {
        public TordeniaInventoryLockingLevelConvertor()
        {
            Map(TordeniaInventoryLockingLevel.None, "N");
            Map(TordeniaInventoryLockingLevel.ItemQuality, "Q");
            Map(TordeniaInventoryLockingLevel.ItemBatchNumberBestBeforeDate, "B");
            Map(TordeniaInventoryLockingLevel.ItemLUID, "L");
            Map(TordeniaInventoryLockingLevel.ItemDetail, "D");
        }
    }
}
