using System.Collections.Generic;
using System.Reflection;
using System.Transactions;

using Fensanix.Foundation;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for an ERP document the add-on picks or moves stock for (sales order, purchase
    /// order, stock transfer request, production order). Closing the document also releases what
    /// the add-on holds for it: its stock lockings and the open pick list proposals based on it.
    /// </summary>
    public abstract class TordeniaErpDocumentProvider<THeader, TLine> : TordeniaDocumentProvider<THeader, TLine>
        where THeader : TordeniaDocument<TLine>, new()
        where TLine : TordeniaDocumentLine, new()
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>The DocEntry last asked for with GetBO: the refusal of an unknown document names it.</summary>
        private int? m_docEntryAsked;

        protected TordeniaErpDocumentProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        public new THeader GetBO(int docEntry)
        {
            m_docEntryAsked = docEntry;
            return base.GetBO(docEntry);
        }

        /// <summary>An unknown (null) or closed document is refused, as the ERP refuses it.</summary>
        public override void CloseDocument(THeader document)
        {
            if (document == null || document.DocStatus == TordeniaDocumentStatus.Closed)
            {
                throw new FensanixException(document == null
                    ? Foundation.Data.Sbo.FensanixErrors.BusinessObjectNotFound(s_log, typeof(THeader).Name, m_docEntryAsked)
                    : Foundation.Data.Sbo.FensanixErrors.DocumentIsClosed(s_log, typeof(THeader).Name, document.DocEntry));
            }

            using (TransactionScope scope = TordeniaDbConnection.GetNewTransactionScope())
            {
                base.CloseDocument(document);
                ReleaseAddOnHolds(document.ObjType, document.DocEntry.Value);
                scope.Complete();
            }
        }

        private void ReleaseAddOnHolds(string objType, int docEntry)
        {
            TordeniaPickListProposalProviderBase proposalProvider = new TordeniaPickListProposalProviderBase(Connection);
            List<int> proposals = ProviderCommands.ReadKeys(Connection,
                "SELECT DISTINCT \"TORDENIA_PLPL\".\"DocEntry\" FROM \"TORDENIA_PLPL\" INNER JOIN \"TORDENIA_PLPH\" ON \"TORDENIA_PLPH\".\"DocEntry\" = \"TORDENIA_PLPL\".\"DocEntry\""
                + " WHERE \"TORDENIA_PLPL\".\"BaseType\" = @p0 AND \"TORDENIA_PLPL\".\"BaseEntry\" = @p1 AND \"TORDENIA_PLPH\".\"DocStatus\" = @p2",
                objType, docEntry, "O");
            foreach (int proposalDocEntry in proposals)
            {
                using (TordeniaPickListProposal proposal = proposalProvider.GetBO(proposalDocEntry))
                {
                    proposalProvider.CloseDocument(proposal);
                }
            }

            TordeniaInventoryLockingDetailProvider lockingProvider = new TordeniaInventoryLockingDetailProvider(Connection);
            using (CollectionWithDispose<TordeniaInventoryLockingDetail> lockings = lockingProvider.GetInventoryLockingDetailsByBase(objType, docEntry, null, true))
            {
                foreach (TordeniaInventoryLockingDetail locking in lockings)
                {
                    lockingProvider.DeleteBO(locking);
                }
            }
        }
    }
}
