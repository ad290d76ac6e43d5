namespace Fensanix.Sbo.Logex.Data.BusinessObjects
{
    using Foundation.Data.Sbo.Attributes;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// A printer of the add-on and the printer name it prints to.
    /// </summary>
    [SboObjectType("TORDENIA_OSPR")]
    [SboTableDefinition("TORDENIA_OSPR")]
    public class TordeniaOsePrinter : TordeniaUserTableMasterData
    {
        [SboColumnDefinition(nameof(WindowsPrinterName))]
        public string WindowsPrinterName { get; set; }
    }
}
