/*
 * Declares closing one or every pick list proposal and generating proposals for sales orders,
 * which is the only call here that returns a result.
 */
using Fensanix.Sbo.Logex.Shared.DataObjects;

namespace Fensanix.Sbo.Logex.Shared.Interfaces
{
    public interface ITordeniaPickListProposalProvider
    {
        void ClosePickListProposal(ConnectionParams connectionParams, ClosePickListProposalParams closePickListProposalParams);

        /// <summary>
        /// This takes only the connection, so it names no single proposal.
        /// </summary>
        void CloseAllPickListProposals(ConnectionParams connectionParams);

        GeneratePickListProposalsForSalesOrdersResult GeneratePickListProposalsForSalesOrders(ConnectionParams connectionParams, GeneratePickListProposalsForSalesOrdersParams generatePickListProposalsForSalesOrdersParams);
    }
}
