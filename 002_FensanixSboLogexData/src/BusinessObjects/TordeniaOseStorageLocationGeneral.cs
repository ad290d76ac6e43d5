namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A storage location as an element of a warehouse: its lock and whether it is to be counted.
    /// </summary>
    [SboObjectType("TORDENIA_OSEL")]
    [SboTableDefinition("TORDENIA_OSEL")]
    public class TordeniaOseStorageLocationGeneral : TordeniaUserTableMasterData
    {
        [SboColumnDefinition(nameof(ParentCode))]
        public string ParentCode { get; set; }

        [SboColumnDefinition("TordeniaWhsCode")]
        public string TordeniaWarehouseCode { get; set; }

        [SboColumnDefinition(nameof(LockedBy))]
        public int? LockedBy { get; set; }

        [SboColumnDefinition(nameof(NeedsToBeCounted))]
        public bool NeedsToBeCounted { get; set; }
    }
}
