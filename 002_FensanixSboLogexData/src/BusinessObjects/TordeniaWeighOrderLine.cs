namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;
    using Definitions.Tables;

    /// <summary>
    /// This maps to table TORDENIA_WOLI, with its schema taken from TordeniaWeighOrderLineTable. Extra
    /// columns added here must also be declared there.
    /// </summary>
    [SboTableDefinition("TORDENIA_WOLI", TableDefType = typeof(TordeniaWeighOrderLineTable))]
    public class TordeniaWeighOrderLine : TordeniaDocumentLine
    {
        public TordeniaWeighOrderLine()
        {
        }

        /// <summary>
        /// BatchSequence is nullable both in the column and in the property. A line without a batch
        /// keeps null rather than 0.
        /// </summary>
        [SboColumnDefinition(nameof(BatchSequence), CanBeNull = true)]
        public int? BatchSequence { get; set; }

        /// <summary>
        /// QuantityWeighed is a required column. It defaults to 0 when nothing has been weighed
        /// yet.
        /// </summary>
        [SboColumnDefinition(nameof(QuantityWeighed), CanBeNull = false)]
        public double QuantityWeighed { get; set; }
    }
}
