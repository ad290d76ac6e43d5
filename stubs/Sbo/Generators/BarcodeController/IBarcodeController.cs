// Stand-in for the maker's framework (Fensanix.Foundation): the barcode controller extension point.
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;

namespace Fensanix.Foundation.Data.Sbo.Generators.BarcodeController
{
    /// <summary>Interprets scanned barcodes; the class registered for the property BCCTRL is created with its parameters.</summary>
    public interface IBarcodeController
    {
        TordeniaDbConnection Connection { get; set; }

        TordeniaDictionary<string, TordeniaParameterValue> Parameters { get; set; }
    }

    /// <summary>The controller for GS1 barcodes.</summary>
    public class GS1BarcodeController : IBarcodeController
    {
        public TordeniaDbConnection Connection { get; set; }

        public TordeniaDictionary<string, TordeniaParameterValue> Parameters { get; set; }
    }
}
