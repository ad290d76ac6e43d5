/*
 * Adds an issue document from a list of stock rows by handing them to the shared stock document
 * logic of its base class.
 */
using System.Collections.Generic;

using Fensanix.Foundation.Data.Sbo;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.DataObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the ERP's issues (object 60).
    /// </summary>
    public class TordeniaProductionIssueProvider : TordeniaStockDocumentProvider<TordeniaProductionIssue, TordeniaProductionIssueLine>, ITordeniaProductionIssueProvider
    {
        public TordeniaProductionIssueProvider(SboConnection conn)
            : base(conn)
        {
        }

        public int AddProductionIssue(IList<CycleCountInventoryItemInfo> items)
        {
            // Returns the entry of the new document from AddStockDocument.
            return AddStockDocument(items);
        }
    }
}
