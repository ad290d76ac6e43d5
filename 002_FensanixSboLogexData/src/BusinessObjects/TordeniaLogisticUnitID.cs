/*
 * Maps a logistic unit to a TORDENIA_LUID row, adding three text columns to those of
 * TordeniaDataInternalKey.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A logistic unit (pallet, box) and its serial shipping container code.
    /// </summary>
    [SboObjectType("TORDENIA_LUID")]
    [SboTableDefinition("TORDENIA_LUID")]
    public class TordeniaLogisticUnitID : TordeniaDataInternalKey
    {
        /// <summary>
        /// Column names come from nameof, so renaming a property also changes the column it maps
        /// to.
        /// </summary>
        [SboColumnDefinition(nameof(SSCC))]
        public string SSCC { get; set; }

        [SboColumnDefinition(nameof(SupplierPalletNumber))]
        public string SupplierPalletNumber { get; set; }

        [SboColumnDefinition(nameof(LogisticCarrierCode))]
        public string LogisticCarrierCode { get; set; }
    }
}
