namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A priority a move order can have.
    /// </summary>
    [SboObjectType("TORDENIA_PRIO")]
    [SboTableDefinition("TORDENIA_PRIO")]
    public class TordeniaPriority : TordeniaUserTableMasterData
    {
        [SboColumnDefinition(nameof(Sequence))]
        public int Sequence { get; set; }
    }
}
