/*
 * Wraps three pick list proposal operations: closing one, closing all, and generating proposals
 * from sales orders. Each runs on a direct connection built from the caller's connection
 * parameters. For generation, Mapper converts the shared-layer document references to data-layer
 * types before the call and converts the error list back afterwards.
 */
using System.Collections.ObjectModel;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Data.Providers;
using Fensanix.Sbo.Logex.Shared.DataObjects;
using Fensanix.Sbo.Logex.Shared.Implementation.Helpers;
using Fensanix.Sbo.Logex.Shared.Interfaces;

namespace Fensanix.Sbo.Logex.Shared.Implementation.Providers
{
    public class PickListProposalProvider : ITordeniaPickListProposalProvider
    {
        public void ClosePickListProposal(ConnectionParams connectionParams, ClosePickListProposalParams closePickListProposalParams)
        {
            ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams, (conn) =>
            {
                TordeniaPickListProposalProviderBase provider = new TordeniaPickListProposalProviderBase(conn);
                // The loaded proposal is disposed by the using block once CloseDocument returns,
                // and also if it throws.
                using (var tordeniaPickListProposal = provider.GetBO(closePickListProposalParams.DocEntry))
                {
                    provider.CloseDocument(tordeniaPickListProposal);
                }
            });
        }

        public void CloseAllPickListProposals(ConnectionParams connectionParams)
        {
            ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams, (conn) => new TordeniaPickListProposalProviderBase(conn).CloseAllDocuments());
        }

        public GeneratePickListProposalsForSalesOrdersResult GeneratePickListProposalsForSalesOrders(ConnectionParams connectionParams, GeneratePickListProposalsForSalesOrdersParams generatePickListProposalsForSalesOrdersParams)
        {

            // Declared outside the lambda so that the out argument assigned inside it can be read
            // after the connection call returns. It stays null until the generator assigns it.
            Collection<Foundation.Data.Sbo.DataObjects.DocumentRef> salesDocumentsInErrorLocal = null;

            GeneratePickListProposalsForSalesOrdersResult oResult = new GeneratePickListProposalsForSalesOrdersResult();
            oResult.DocEntries = ConnectionHelper.InvokeMethodWithDirectConnection(connectionParams,
            (conn) => new TordeniaPickListProposalProviderBase(conn).GeneratePickListProposalsForSalesOrders(
            Data.DataObjects.Mapper.LocalCollectionOfDocumentRefs(generatePickListProposalsForSalesOrdersParams.SalesOrderDocEntries),
            Data.DataObjects.Mapper.LocalListOfDocumentLineRefs(generatePickListProposalsForSalesOrdersParams.SalesOrderDocLines),
            generatePickListProposalsForSalesOrdersParams.Warehouse,
            generatePickListProposalsForSalesOrdersParams.LoadingDock,
            null, null,
            out salesDocumentsInErrorLocal));

            // The sales orders in error are written back onto the params object, not onto the
            // result, so callers read them from the params they passed in. This mapping can only
            // run after InvokeMethodWithDirectConnection has returned and the out value is set.
            generatePickListProposalsForSalesOrdersParams.SalesDocumentsInError =
                Data.DataObjects.Mapper.SharedCollectionOfDocumentRefs(salesDocumentsInErrorLocal);
            return oResult;
        }
    }
}
