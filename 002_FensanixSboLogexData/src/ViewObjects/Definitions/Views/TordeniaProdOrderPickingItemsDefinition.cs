/*
 * Column name constants for the production order picking-items view. Each NAME must match a view
 * column exactly. The quantities come in pairs, at line, consumed and on input, for the main unit
 * and again for the second unit (the Uom2 names). QtyStillToPick appears only for the main unit.
 */
namespace Fensanix.Sbo.Logex.Data.ViewObjects.Definitions.Views {
    public class TordeniaProdOrderPickingItemsDefinition {

        public static class Columns {
            public static class ItemCode {
                public const string NAME = "ItemCode";
            }
            public static class ItemDescr {
                public const string NAME = "ItemDescr";
            }
            public static class QtyAtLine {
                public const string NAME = "QtyAtLine";
            }
            public static class QtyConsumed {
                public const string NAME = "QtyConsumed";
            }
            public static class QtyOnInput {
                public const string NAME = "QtyOnInput";
            }
            public static class QtyStillToPick {
                public const string NAME = "QtyStillToPick";
            }
            public static class QtyUom2AtLine {
                public const string NAME = "QtyUom2AtLine";
            }
            public static class QtyUom2Consumed {
                public const string NAME = "QtyUom2Consumed";
            }
            public static class QtyUom2OnInput {
                public const string NAME = "QtyUom2OnInput";
            }
            public static class Uom {
                public const string NAME = "Uom";
            }
            /// <summary>
            /// UomDecimals gives the column holding the unit's number of decimal places.
            /// </summary>
            public static class UomDecimals {
                public const string NAME = "UomDecimals";
            }
        }
    }
}
