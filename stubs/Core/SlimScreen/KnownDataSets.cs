// Stand-in for the maker's framework (Fensanix.Foundation): the column names of the data sets the screens know.
namespace Fensanix.Foundation.SlimScreen.Interfaces.Definitions
{
    public static class KnownDataSets
    {
        public sealed class Column
        {
            public Column(string name)
            {
                Name = name;
            }

            public string Name { get; }
        }

        public static class SSCCDataSetForShipping
        {
            public static class Columns
            {
                public static readonly Column LUID = new Column(nameof(LUID));
                public static readonly Column SSCC = new Column(nameof(SSCC));
                public static readonly Column CARD_CODE = new Column(nameof(CARD_CODE));
                public static readonly Column CARD_NAME = new Column(nameof(CARD_NAME));
                public static readonly Column STORAGE_LOCATION_CODE = new Column(nameof(STORAGE_LOCATION_CODE));
                public static readonly Column MASTER_SSCC = new Column(nameof(MASTER_SSCC));
                public static readonly Column MASTER_LUID = new Column(nameof(MASTER_LUID));
            }
        }

        public static class LocationDataSet
        {
            public static class Columns
            {
                public static readonly Column CODE = new Column(nameof(CODE));
                public static readonly Column DESCRIPTION = new Column(nameof(DESCRIPTION));
                public static readonly Column WAREHOUSECODE = new Column(nameof(WAREHOUSECODE));
                public static readonly Column WAREHOUSENAME = new Column(nameof(WAREHOUSENAME));
                public static readonly Column FREE_SPACE_FOR_LOG_UNITS = new Column(nameof(FREE_SPACE_FOR_LOG_UNITS));
                public static readonly Column IS_EMPTY = new Column(nameof(IS_EMPTY));
            }
        }
    }
}
