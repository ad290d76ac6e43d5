/*
 * Maps one row of TORDENIA_WDET. On top of the key from TordeniaDataInternalKey it holds an object
 * type and DocEntry, an item code, a quantity, a weight and an optional ItriKey, the only nullable
 * column. Each column is named with nameof, so renaming a property also renames the column it maps
 * to.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// The object type and the table share the code TORDENIA_WDET. TordeniaBoStyleVersion 2 selects the newer
    /// provider style for TordeniaWeightDetailProvider.
    /// </summary>
    [SboObjectType("TORDENIA_WDET")]
    [SboTableDefinition("TORDENIA_WDET")]
    [SboBusinessObject(typeof(Providers.TordeniaWeightDetailProvider), true, TordeniaBoStyleVersion = 2)]
    public class TordeniaWeightDetail : TordeniaDataInternalKey
    {
        [SboColumnDefinition(nameof(ObjType))]
        public string ObjType { get; set; }

        [SboColumnDefinition(nameof(DocEntry))]
        public int DocEntry { get; set; }

        [SboColumnDefinition(nameof(Quantity))]
        public double Quantity { get; set; }

        [SboColumnDefinition(nameof(Weight))]
        public double Weight { get; set; }

        [SboColumnDefinition(nameof(ItemCode))]
        public string ItemCode { get; set; }

        [SboColumnDefinition(nameof(ItriKey))]
        public int? ItriKey { get; set; }
    }
}
