/*
 * Contract that the pick list proposal generators keep: they take a connection, report progress
 * through an event, and return the DocEntry values of the proposals they created for sales
 * documents, warehouse transfer requests and production orders, or the created transfer requests
 * for production orders.
 */
namespace Fensanix.Sbo.Logex.Data.Generators.PickListProposalGenerators
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using Foundation.Data.Sbo;
    using Foundation.Data.Sbo.BusinessObjects;
    using Foundation.Data.Sbo.DataObjects;

    /// <summary>
    /// Generates the pick list proposals for sales documents, warehouse transfer requests and production orders.
    /// </summary>
    public interface IPickListProposalGenerator
    {
        TordeniaDbConnection Connection { get; set; }

        /// <summary>
        /// The default implementation raises this once per processed document, with the percentage
        /// done.
        /// </summary>
        event ProgressChangedEventHandler ProgressChanged;

        /// <summary>
        /// The out collection receives the sales documents for which no proposal could be made.
        /// </summary>
        Collection<int> GeneratePickListProposalsForSalesDocs(IDictionary<string, TordeniaParameterValue> parameters, Collection<DocumentRef> salesDocuments, List<DocumentLineRef> salesDocumentLines, string warehouse, string loadingDock, out Collection<DocumentRef> salesDocumentsInError);

        Collection<int> GeneratePickListProposalsForWarehouseTransferRequests(IDictionary<string, TordeniaParameterValue> parameters, Collection<DocumentRef> whsTransferRequests, List<DocumentLineRef> whsTransferRequestLines, string warehouse, string loadingDock);

        Collection<int> GeneratePickListProposalsForProductionOrders(IDictionary<string, TordeniaParameterValue> parameters, Collection<DocumentRef> productionOrders, string warehouse, string productionLine);

        /// <summary>
        /// The default implementation throws NotSupportedException here.
        /// </summary>
        Collection<int> GenerateInventoryTransferRequestForProductionOrders(IDictionary<string, TordeniaParameterValue> parameters, Collection<DocumentRef> productionOrders, string warehouse, string productionLine);
    }
}
