using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Fensanix.Sbo.Logex.Shared.DataObjects
{
    /// <summary>
    /// Generates pick list proposals in Warehouse for the given sales orders and sales order lines.
    /// The sales documents that failed are written back to SalesDocumentsInError.
    /// </summary>
    public class GeneratePickListProposalsForSalesOrdersParams
    {
        public Collection<DocumentRefObject> SalesOrderDocEntries { get; set; }

        public List<DocumentLineRefObject> SalesOrderDocLines { get; set; }

        public string Warehouse { get; set; }

        public string LoadingDock { get; set; }

        public Collection<DocumentRefObject> SalesDocumentsInError { get; set; }
    }

    public class GeneratePickListProposalsForSalesOrdersResult
    {
        public Collection<int> DocEntries { get; set; }
    }
}
