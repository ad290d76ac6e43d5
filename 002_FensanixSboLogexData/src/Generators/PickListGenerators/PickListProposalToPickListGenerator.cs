/*
 * Turns the part of an open pick list proposal that is not yet on pick lists into one new pick
 * list, all inside one transaction scope. The proposal is read and its status checked. Every open
 * line with remaining quantity becomes a pick list line that points back to it. Only when at least
 * one line was built is the pick list added; each of its lines then consumes its proposal line.
 * When there is nothing left, nothing is saved and the scope still completes.
 */
using System.Collections.Generic;
using System.Reflection;
using Fensanix.Foundation;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.Providers;

namespace Fensanix.Sbo.Logex.Data.Generators.PickListGenerators
{
    /// <summary>
    /// Creates a pick list for what a pick list proposal has not yet passed to pick lists.
    /// </summary>
    public class PickListProposalToPickListGenerator : SboProvider
    {
        /// <summary>
        /// Logger for this class, named after the declaring type.
        /// </summary>
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public PickListProposalToPickListGenerator(TordeniaDbConnection conn) : base(conn)
        {
        }

        /// <summary>
        /// A not ready pick list with one line per open proposal line for its remaining quantity; each proposal
        /// line is consumed by its pick list line. Returns the pick list's DocEntry, or null when nothing remains.
        /// </summary>
        public int? GeneratePickList(int pickListProposalEntry)
        {
            var proposalProvider = new TordeniaPickListProposalProviderBase(Connection);
            var pickListProvider = new TordeniaPickListProvider(Connection);
            // The status check, the add and the consumption share this scope, so if any of them
            // throws before Complete, none of it is committed.
            using (var transaction = TordeniaDbConnection.GetNewTransactionScope())
            {
                TordeniaPickListProposal proposal = proposalProvider.GetBO(pickListProposalEntry, true);
                // Only an open proposal may feed a pick list; any other status throws, before
                // anything is created.
                if (proposal.DocStatus != TordeniaDocumentStatus.Open)
                {
                    throw new FensanixException(FensanixErrors.PickListProposalClosedWhenCreatingPickList(s_log, pickListProposalEntry));
                }

                // The header copies the customer, the destination location and the proposal's
                // DocEntry, so the pick list stays linked to its proposal.
                TordeniaPickList pickList = pickListProvider.GetNewBO();
                pickList.PickListStatus = TordeniaPickListStatus.NotReady;
                pickList.CardCode = proposal.CardCode;
                pickList.CardName = proposal.CardName;
                pickList.DestinationStorageLocationCode = proposal.DestinationStorageLocation;
                pickList.PickListProposalEntry = proposal.DocEntry;

                var lines = new List<TordeniaPickListLine>();
                foreach (TordeniaPickListProposalLine proposalLine in proposal.Lines)
                {
                    // Remaining quantity is what the proposal line holds minus what earlier pick
                    // lists already took; for example, 10 on the proposal and 4 already picked
                    // leaves 6, while 10 and 10 leaves 0 and the line is skipped.
                    double quantity = proposalLine.Quantity - proposalLine.PickListQuantity;
                    if (proposalLine.LineStatus != TordeniaDocumentLineStatus.Open || quantity <= 0)
                    {
                        continue;
                    }
                    TordeniaPickListLine line = pickListProvider.GetNewAddedLine(pickList, true);
                    // BaseType, BaseEntry and BaseLine point each pick list line at its proposal
                    // line; the object type comes from the attributes of the proposal class.
                    line.BaseType = SboAttributeHelper.GetObjectType(typeof(TordeniaPickListProposal));
                    line.BaseEntry = proposalLine.DocEntry;
                    line.BaseLine = proposalLine.LineNum;
                    line.PickListLineStatus = TordeniaPickListStatus.NotReady;
                    line.ItemCode = proposalLine.ItemCode;
                    line.ItemDescription = proposalLine.ItemDescription;
                    line.ItemTransactionalInfoKey = proposalLine.ItemTransactionalInfoKey;
                    line.QualityStatusCode = proposalLine.QualityStatusCode;
                    line.OnlyForLogisticUnitIdentKey = proposalLine.LogisticUnitIdentKey;
                    // Every generated line gets the same Sequence value, int.MaxValue.
                    line.Sequence = int.MaxValue;
                    // Quantity, open quantity and original quantity all start at the remaining
                    // quantity.
                    line.Quantity = quantity;
                    line.OpenQuantity = quantity;
                    line.OriginalQuantity = quantity;
                    line.Uom = proposalLine.Uom;
                    line.QuantityPerUom = proposalLine.QuantityPerUom;
                    line.Uom2 = proposalLine.Uom2;
                    line.QuantityUom2 = proposalLine.QuantityUom2;
                    line.OpenQuantityUom2 = proposalLine.QuantityUom2;
                    lines.Add(line);
                }

                // No open line with remaining quantity: the unsaved pick list is dropped, the
                // scope is completed and null tells the caller nothing was created.
                if (lines.Count == 0)
                {
                    s_log.InfoFormat("GeneratePickList - The pick list proposal '{0}' has nothing left for a pick list.", pickListProposalEntry);
                    transaction.Complete();
                    return null;
                }

                pickListProvider.AddBO(pickList);
                // Runs only after AddBO and within the same scope, once for each line that was
                // built.
                foreach (TordeniaPickListLine line in lines)
                {
                    proposalProvider.ConsumePickListProposalLineByPickListLine(line);
                }
                transaction.Complete();
                return pickList.DocEntry;
            }
        }
    }
}
