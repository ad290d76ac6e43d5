/*
 * Column name constants for the SSCC print view, grouped as nested static classes so code refers
 * to a column as Columns.X.NAME rather than repeating a literal. The names cover document header
 * data, line and item data, batch and expiry, quantities and print counts. Each NAME is a plain
 * string matched against the view's columns, so it must equal the column name exactly.
 */
namespace Fensanix.Sbo.Logex.Data.ViewObjects.Definitions.Views {
    public class TordeniaPrintSSCCViewDefinition {

        /// <summary>
        /// Each nested class contains only NAME, whose value here always equals the class name.
        /// </summary>
        public static class Columns {
            public static class BatchNumber {
                public const string NAME = "BatchNumber";
            }
            public static class CardCode {
                public const string NAME = "CardCode";
            }
            public static class CardName {
                public const string NAME = "CardName";
            }
            public static class DocDueDate {
                public const string NAME = "DocDueDate";
            }
            public static class DocEntry {
                public const string NAME = "DocEntry";
            }
            public static class DocNum {
                public const string NAME = "DocNum";
            }
            public static class ExpDate {
                public const string NAME = "ExpDate";
            }
            public static class ItemCode {
                public const string NAME = "ItemCode";
            }
            public static class ItemName {
                public const string NAME = "ItemName";
            }
            public static class LineNum {
                public const string NAME = "LineNum";
            }
            public static class NumberOfCopies {
                public const string NAME = "NumberOfCopies";
            }
            /// <summary>
            /// NumberOfCopies, NumberOfLUID and QuantityOnLUID are count and quantity columns read
            /// alongside the document and item columns.
            /// </summary>
            public static class NumberOfLUID
            {
                public const string NAME = "NumberOfLUID";
            }
            public static class ObjectType {
                public const string NAME = "ObjectType";
            }
            public static class OpenQuantity {
                public const string NAME = "OpenQuantity";
            }
            public static class QuantityOnLUID {
                public const string NAME = "QuantityOnLUID";
            }
            public static class QuantityToDeliver {
                public const string NAME = "QuantityToDeliver";
            }
            public static class Uom {
                public const string NAME = "Uom";
            }
        }
    }
}
