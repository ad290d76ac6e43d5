/*
 * Keeps link records between pick list lines and the move lines that last moved their stock, each
 * link carrying a quantity and a second-unit quantity. Lookups build a query with SboCommands, run
 * it through the view provider and load the matching link by InternalKey. They return null when no
 * link matches and throw when more than one does. AddLink creates the first link for a move line
 * based on a pick list. UpdateLink moves quantity from the link of a previous move to a new link
 * for the follow-up move line. DeleteLink removes the links of one pick list line by running a
 * delete query directly. AddLink and UpdateLink each run inside a transaction scope obtained from
 * TordeniaDbConnection.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Transactions;
using Fensanix.Foundation;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;

using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.DataObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    public class TordeniaLinkPickListLastMoveProvider : TordeniaDataInternalKeyProvider<TordeniaLinkPickListLastMove>
    {
        private static readonly Foundation.Diagnostics.ILog s_log = LogProviderCommon.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region Constructors
        public TordeniaLinkPickListLastMoveProvider()
            : base()
        {

        }

        public TordeniaLinkPickListLastMoveProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the raw recordset without disposing it, so the caller must dispose it. The pick
        /// list lookups pass true as the flag, while GetBOByLastMove passes false.
        /// </summary>
        public ISboRecordset GetBOByPickList(int pickListDocEntry, int? pickListLineNum)
        {
            string queryString = SboCommands.GetQueryGetLinkPickListMove(
                pickListDocEntry,
                pickListLineNum,
                null,
                null,
                true,
                Connection.DbCultureInfo);
            return GetViewProvider().RunQuery(queryString);
        }

        /// <summary>
        /// Runs the same query as GetBOByPickList but loads a single link object.
        /// </summary>
        public TordeniaLinkPickListLastMove GetBODocumentByPickList(int pickListDocEntry, int? pickListLineNum)
        {
            string queryString = SboCommands.GetQueryGetLinkPickListMove(
                pickListDocEntry,
                pickListLineNum,
                null,
                null,
                true,
                Connection.DbCultureInfo);

            using (var resultSet = GetViewProvider().RunQuery(queryString))
            {
                switch (resultSet.RecordCount)
                {
                    case 0:
                        s_log.DebugFormat("No TordeniaLinkPickListLastMove found for picklist with docEntry '{0}' and lineNum '{1}'", pickListDocEntry, pickListLineNum);
                        return null;
                    case 1:
                        s_log.DebugFormat("TordeniaLinkPickListLastMove found for picklist with docEntry '{0}' and lineNum '{1}'", pickListDocEntry, pickListLineNum);
                        // InternalKey is read as an untyped value and converted with the invariant
                        // culture.
                        return GetBO(Convert.ToInt32(resultSet["InternalKey"], CultureInfo.InvariantCulture));
                    default:
                        s_log.DebugFormat("'{2}' TordeniaLinkPickListLastMoves found for picklist with docEntry '{0}' and lineNum '{1}'.", pickListDocEntry, pickListLineNum, resultSet.RecordCount);
                        throw new FensanixException(Foundation.Data.Sbo.FensanixErrors.MoreThanOneBusinessObjectFound(s_log, typeof(TordeniaLinkPickListLastMove).ToString(), resultSet.RecordCount));
                }
            }
        }

        /// <summary>
        /// Matches on the move document entry and line. Both may be null and are passed to the
        /// query as they are.
        /// </summary>
        public TordeniaLinkPickListLastMove GetBOByLastMove(int? moveDocEntry, int? moveLineNum)
        {
            string queryString = SboCommands.GetQueryGetLinkPickListMove(
                null,
                null,
                moveDocEntry,
                moveLineNum,
                false,
                Connection.DbCultureInfo);

            using (var resultSet = GetViewProvider().RunQuery(queryString))
            {
                switch (resultSet.RecordCount)
                {
                    case 0:
                        s_log.DebugFormat("No TordeniaLinkPickListLastMove found for move with docEntry '{0}' and lineNum '{1}'", moveDocEntry, moveLineNum);
                        return null;
                    case 1:
                        s_log.DebugFormat("TordeniaLinkPickListLastMove found for move with docEntry '{0}' and lineNum '{1}'", moveDocEntry, moveLineNum);
                        return GetBO(Convert.ToInt32(resultSet["InternalKey"], CultureInfo.InvariantCulture));
                    default:
                        s_log.DebugFormat("'{2}' TordeniaLinkPickListLastMoves found for move with docEntry '{0}' and lineNum '{1}'.", moveDocEntry, moveLineNum, resultSet.RecordCount);
                        throw new FensanixException(Foundation.Data.Sbo.FensanixErrors.MoreThanOneBusinessObjectFound(s_log, typeof(TordeniaLinkPickListLastMove).ToString(), resultSet.RecordCount));
                }
            }
        }

        /// <summary>
        /// A link is added only when the move line is based on the pick list header object type and
        /// its BaseEntry, LineNum and DocEntry are all set. Otherwise nothing is written, but the
        /// scope is still completed.
        /// </summary>
        public void AddLink(TordeniaMoveLine moveLine)
        {
            using (TransactionScope transactionScope = TordeniaDbConnection.GetNewTransactionScope())
            {
                using (var newBO = GetNewBO())
                {
                    if (SboHelperBase.IsSameObjectType("TORDENIA_PLHE", moveLine.BaseType) &&
                        moveLine.BaseEntry != null &&
                        moveLine.LineNum != null &&
                        moveLine.DocEntry != null)
                    {
                        newBO.PickListDocEntry = moveLine.BaseEntry.Value;

                        // BaseLine is optional. Without it, PickLineLineNum keeps whatever value
                        // GetNewBO gave it.
                        if (moveLine.BaseLine != null)
                        {
                            newBO.PickLineLineNum = moveLine.BaseLine.Value;
                        }

                        newBO.MoveLineNum = moveLine.LineNum.Value;
                        newBO.MoveDocEntry = moveLine.DocEntry.Value;
                        newBO.Quantity = moveLine.Quantity;
                        newBO.QuantityUom2 = moveLine.QuantityUom2;

                        AddBO(newBO);
                    }
                }

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Handles a move line based on an earlier move. It finds the link for that earlier move
        /// line (BaseEntry, BaseLine) and creates a new link from the same pick list line to this
        /// move line. It then subtracts this line's quantity from the old link. For example, with
        /// an old link of 10 and a move of 4, a new link of 4 is added and the old one is saved as
        /// 6. A move of 10 brings the old link to zero, so it is deleted. A move of 12 gives -2 and
        /// throws before Complete is called.
        /// </summary>
        public void UpdateLink(TordeniaMoveLine moveLine)
        {
            using (TransactionScope transactionScope = TordeniaDbConnection.GetNewTransactionScope())
            {
                if (SboHelperBase.IsSameObjectType("TORDENIA_MVHE", moveLine.BaseType) &&
                    moveLine.BaseEntry != null &&
                    moveLine.BaseLine != null &&
                    moveLine.LineNum != null &&
                    moveLine.DocEntry != null)
                {
                    using (var linkLastMove = GetBOByLastMove(moveLine.BaseEntry, moveLine.BaseLine))
                    {
                        TordeniaItemAllConnectionsProvider itemProvider = new TordeniaItemAllConnectionsProvider(Connection);
                        // Item info is fetched even when no link is found. It is used only to
                        // decide whether the second-unit quantity is adjusted.
                        TordeniaItemInfo itemInfo = itemProvider.GetCachedItemInfo(moveLine.ItemCode);

                        //Van rekord a linkmove-okban, módosítjuk

                        if (linkLastMove != null)
                        {
                            using (var newBO = GetNewBO())
                            {
                                newBO.PickListDocEntry = linkLastMove.PickListDocEntry;
                                newBO.PickLineLineNum = linkLastMove.PickLineLineNum;
                                newBO.MoveLineNum = moveLine.LineNum.Value;
                                newBO.MoveDocEntry = moveLine.DocEntry.Value;

                                newBO.Quantity = moveLine.Quantity;
                                newBO.QuantityUom2 = moveLine.QuantityUom2;

                                AddBO(newBO);
                            }

                            linkLastMove.Quantity -= moveLine.Quantity;
                            //ha cw
                            if (itemInfo.IsCatchWeightItem)
                            {
                                linkLastMove.QuantityUom2 = linkLastMove.QuantityUom2 - moveLine.QuantityUom2.Value;
                            }

                            // Quantities within 0.0000005 of zero count as zero, to absorb
                            // floating-point rounding. For example, 10 - 9.9999999 leaves
                            // 0.0000001, so the link is deleted rather than kept.
                            if (linkLastMove.Quantity > -0.0000005 && linkLastMove.Quantity < 0.0000005)
                            {
                                DeleteBO(linkLastMove);
                            }
                            else
                            {
                                if (linkLastMove.Quantity < 0)
                                {
                                    // Logs both quantities with 20 decimal places, so tiny
                                    // negative remainders can be seen in the log.
                                    s_log.ErrorFormat("*** Exception reference data : linkQty-moveQty = {0:F20} moveQty = {1:F20}", linkLastMove.Quantity, moveLine.Quantity);

                                    throw new FensanixException(FensanixErrors.LinkPickListLastMoveQuantityBelowZero(s_log,
                                        linkLastMove.PickListDocEntry,
                                        linkLastMove.PickLineLineNum,
                                        linkLastMove.MoveDocEntry,
                                        linkLastMove.MoveLineNum));
                                }

                                UpdateBO(linkLastMove, false, false);
                            }
                        }
                    }
                }
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Deletes with a direct query, without loading the link objects and without opening a
        /// transaction scope of its own.
        /// </summary>
        public void DeleteLink(int pickListDocEntry, int pickListLineNum)
        {
            string queryString = SboCommands.GetQueryDeleteLinkPickListLastMove(pickListDocEntry, pickListLineNum, this.Connection.DbCultureInfo);
            SboRecordsetHelperCommon.RunQueryNoReturn(s_log, queryString, Connection);
        }

        #endregion
    }
}
