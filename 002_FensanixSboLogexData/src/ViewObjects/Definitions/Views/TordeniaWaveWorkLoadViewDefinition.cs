/*
 * Column name constants for the wave workload view, with one nested class per column and its NAME
 * string. The columns cover the wave number and description, status, due date, lock and priority,
 * picklist data, and totals for price, quantity, volume and weight, plus the count of unique
 * items. Each NAME must match the view's column exactly.
 */
namespace Fensanix.Sbo.Logex.Data.ViewObjects.Definitions.Views {
    public class TordeniaWaveWorkLoadViewDefinition {

        public static class Columns {
            public static class Description {
                public const string NAME = "Description";
            }
            public static class DocStatus {
                public const string NAME = "DocStatus";
            }
            public static class DueDate {
                public const string NAME = "DueDate";
            }
            public static class LockedBy {
                public const string NAME = "LockedBy";
            }
            public static class PickStatus {
                public const string NAME = "PickStatus";
            }
            public static class PicklistTypes {
                public const string NAME = "PicklistTypes";
            }
            /// <summary>
            /// Picklists is the only column that also has a DESCRIPTION, a display caption ("#
            /// picklists") kept separate from the column name.
            /// </summary>
            public static class Picklists {
                public const string NAME = "Picklists";
                public const string DESCRIPTION = "# picklists";
            }
            public static class Priority {
                public const string NAME = "Priority";
            }
            public static class TotalPrice {
                public const string NAME = "TotalPrice";
            }
            public static class TotalQty {
                public const string NAME = "TotalQty";
            }
            public static class TotalVolume {
                public const string NAME = "TotalVolume";
            }
            public static class TotalWeight {
                public const string NAME = "TotalWeight";
            }
            /// <summary>
            /// UniqueItems and the Total columns are aggregate values that sit next to each other
            /// in the view.
            /// </summary>
            public static class UniqueItems {
                public const string NAME = "UniqueItems";
            }
            public static class WaveNr {
                public const string NAME = "WaveNr";
            }
        }
    }
}
