namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    /// <summary>
    /// Object type codes of the add-on's documents and operations, as stored in base type columns.
    /// </summary>
    public static class SboBusinessObjects
    {
        public const string TORDENIA_PLHE = "TORDENIA_PLHE";

        public const string UNDO_TORDENIA_PLHE = "UNDO_TORDENIA_PLHE";

        public const string TORDENIA_MVHE = "TORDENIA_MVHE";

        public const string TORDENIA_MOHE = "TORDENIA_MOHE";

        public const string TORDENIA_WOHE = "TORDENIA_WOHE";

        public const string TORDENIA_CYCO = "TORDENIA_CYCO";

        public const string SKIP_PACK = "SKIP_PACK";

        public const string BEAS_MV = "BEAS_MV";

        public const string BEAS_QC = "BEAS_QC";
    }
}
