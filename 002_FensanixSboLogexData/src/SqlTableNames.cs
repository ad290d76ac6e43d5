namespace Fensanix.Sbo.Logex.Data
{
    /// <summary>
    /// Names of the tables and views the query builders name through constants.
    /// </summary>
    public static class SqlTableNames
    {
        public const string OBCD = "OBCD";

        public const string TORDENIA_ITEMS_TO_REPLENISH = "TORDENIA_ITEMS_TO_REPLENISH";

        public const string TORDENIA_ITRI = "TORDENIA_ITRI";

        public const string TORDENIA_LOCATIONS_TO_REPLENISH = "TORDENIA_LOCATIONS_TO_REPLENISH";

        public const string TORDENIA_LPLM = "TORDENIA_LPLM";

        public const string TORDENIA_MVLI = "TORDENIA_MVLI";

        public const string TORDENIA_OITM_MANAGED_BY_TORDENIA = "TORDENIA_OITM_MANAGED_BY_TORDENIA";

        public const string TORDENIA_OSEL = "TORDENIA_OSEL";

        public const string TORDENIA_OSPA = "TORDENIA_OSPA";

        public const string TORDENIA_REPLENISH_ITEMS_BY_LOCATION = "TORDENIA_REPLENISH_ITEMS_BY_LOCATION";
    }
}
