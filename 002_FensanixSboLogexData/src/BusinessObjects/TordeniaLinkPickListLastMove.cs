/*
 * Maps a TORDENIA_LPLM record that joins a pick list line to a move line, with the quantity
 * involved in both units.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// Links a pick list line to the last move that picked it.
    /// </summary>
    [SboObjectType("TORDENIA_LPLM")]
    [SboTableDefinition("TORDENIA_LPLM")]
    public class TordeniaLinkPickListLastMove : TordeniaDataInternalKey
    {
        /// <summary>
        /// A pick list line is identified by PickListDocEntry plus the line number, and a move line
        /// by MoveDocEntry plus MoveLineNum.
        /// </summary>
        [SboColumnDefinition(nameof(PickListDocEntry))]
        public int PickListDocEntry { get; set; }

        /// <summary>
        /// The property is PickLineLineNum, but the column is PickListLineNum.
        /// </summary>
        [SboColumnDefinition("PickListLineNum")]
        public int PickLineLineNum { get; set; }

        [SboColumnDefinition(nameof(MoveDocEntry))]
        public int MoveDocEntry { get; set; }

        [SboColumnDefinition(nameof(MoveLineNum))]
        public int MoveLineNum { get; set; }

        [SboColumnDefinition(nameof(Quantity))]
        public double Quantity { get; set; }

        /// <summary>
        /// Nullable, unlike Quantity, for items with no second unit.
        /// </summary>
        [SboColumnDefinition(nameof(QuantityUom2))]
        public double? QuantityUom2 { get; set; }
    }
}
