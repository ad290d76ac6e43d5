namespace Fensanix.Sbo.Logex.Shared.DataObjects
{
    /// <summary>
    /// A logistic unit: its key and its SSCC.
    /// </summary>
    public class LogisticUnitID
    {
        public int ID { get; set; }

        public string SSCC { get; set; }
    }

    public class GenerateNewLogisticUnitSSCCResult
    {
        public LogisticUnitID LogisticUnitID { get; set; }
    }

    /// <summary>
    /// Prints the report ReportKey for the logistic unit LUID on the add-on printer PrinterCode.
    /// </summary>
    public class PrintLUIDParams
    {
        public int ReportKey { get; set; }

        public int LUID { get; set; }

        public int NumberOfCopies { get; set; }

        public string PrinterCode { get; set; }
    }
}
