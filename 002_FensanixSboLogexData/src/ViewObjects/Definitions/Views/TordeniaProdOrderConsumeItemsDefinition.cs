/*
 * Column name constants for the production order consume-items view. Columns.X.NAME gives each
 * column as a string that must match the view exactly. The set covers the item, its location and
 * warehouse, the base, available and to-consume quantities, and the unit with its decimals.
 */
namespace Fensanix.Sbo.Logex.Data.ViewObjects.Definitions.Views {
    public class TordeniaProdOrderConsumeItemsDefinition {

        public static class Columns {
            public static class BaseQuantity {
                public const string NAME = "BaseQuantity";
            }
            public static class ItemCode {
                public const string NAME = "ItemCode";
            }
            public static class ItemDescr {
                public const string NAME = "ItemDescr";
            }
            public static class LocationCode {
                public const string NAME = "LocationCode";
            }
            public static class TordeniaWarehouseCode {
                public const string NAME = "TordeniaWarehouseCode";
            }
            public static class QtyAvailable {
                public const string NAME = "QtyAvailable";
            }
            public static class QtyToConsume {
                public const string NAME = "QtyToConsume";
            }
            public static class Uom {
                public const string NAME = "Uom";
            }
            /// <summary>
            /// UomDecimals names the column that gives the number of decimal places for the unit.
            /// </summary>
            public static class UomDecimals {
                public const string NAME = "UomDecimals";
            }
        }
    }
}
