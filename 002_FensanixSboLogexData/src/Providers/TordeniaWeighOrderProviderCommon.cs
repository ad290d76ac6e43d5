/*
 * Provides data access for weigh orders and their lines on top of the generic document provider.
 * Add, update, delete and close each call the base operation and then raise a transaction
 * notification of the matching type. Move lines and production receipt lines that reference a
 * weigh order lower the open quantity of its line and add to the weighed quantity. Closing a
 * single line closes the whole order once no line is left open.
 */
using Fensanix.Foundation;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Foundation.Data.SqlClient;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Transactions;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    public class TordeniaWeighOrderProviderCommon : TordeniaDocumentProvider<TordeniaWeighOrder, TordeniaWeighOrderLine>
    {
        /// <summary>
        /// Logger for this type; it is passed to the error factory when a consumer line type is
        /// rejected.
        /// </summary>
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        #region Constructors

        public TordeniaWeighOrderProviderCommon() : base()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so base setup runs before the connection
        /// is assigned.
        /// </summary>
        public TordeniaWeighOrderProviderCommon(TordeniaDbConnection conn) : this()
        {
            Connection = conn;
        }

        #endregion

        #region Base provider implementation

        #region AddBO

        /// <summary>
        /// The notification runs only after the base insert returns, and the key string from the
        /// base call is returned unchanged.
        /// </summary>
        public override string AddBO(TordeniaWeighOrder bo)
        {
            string returnVal = base.AddBO(bo);
            RunTransactionNotification(bo, SboTransactionType.BO_ADD);
            return returnVal;
        }
        #endregion

        #region UpdateBO

        public override void UpdateBO(TordeniaWeighOrder bo, bool onlyUpdateHeader, bool baseDocumentIsClosing)
        {
            base.UpdateBO(bo, onlyUpdateHeader, baseDocumentIsClosing);
            RunTransactionNotification(bo, SboTransactionType.BO_UPDATE);
        }
        #endregion

        #region DeleteBO
        public override void DeleteBO(TordeniaWeighOrder bo)
        {
            // Delete and notification share one transaction scope: if either throws, Complete is
            // skipped and disposing the scope rolls both back.
            using (TransactionScope trn = TordeniaDbConnection.GetNewTransactionScope())
            {
                base.DeleteBO(bo);
                RunTransactionNotification(bo, SboTransactionType.BO_DELETE);
                trn.Complete();
            }
        }
        #endregion

        #region GetNewBO

        public override TordeniaWeighOrder GetNewBO()
        {
            return base.GetNewBO();
        }

        #endregion

        #region GetNewLine (protected)
        protected override TordeniaWeighOrderLine GetNewLine(TordeniaWeighOrder bo, bool autoLineNum)
        {
            return base.GetNewLine(bo, autoLineNum);
        }
        #endregion

        #region IsNewBOValid
        public override Collection<FensanixError> IsNewBOValid(TordeniaWeighOrder bo)
        {
            return base.IsNewBOValid(bo);
        }
        #endregion

        #region CloseDocument
        public override void CloseDocument(TordeniaWeighOrder document)
        {
            base.CloseDocument(document);
            RunTransactionNotification(document, SboTransactionType.BO_CLOSE);
        }
        #endregion

        #region ConsumeDocLineByDocLine

        /// <summary>
        /// Only move lines and production receipt lines pass through to the base logic; any other
        /// consumer type raises an error that names the generic type argument.
        /// </summary>
        protected override void ConsumeDocLineByDocLine<U>(TordeniaWeighOrderLine sourceLine, U consumerLine)
        {
            Validate.IsNotNull(sourceLine, "TordeniaWeighOrderLine");
            Validate.IsNotNull(consumerLine, "ConsumerLine");
            var receiptLine = consumerLine as ITordeniaProductionReceiptLine;
            if ((!(consumerLine is TordeniaMoveLine)) && receiptLine == null)
                throw new FensanixException(FensanixErrors.ConsumerTypeNotSupportedByWeighOrderLine(s_log, typeof(U).ToString()));
            base.ConsumeDocLineByDocLine(sourceLine, consumerLine);
        }
        #endregion


        #endregion

        #region GetBOByProductionOrderDocEntry
        /// <summary>
        /// Loads all BOs based on the provided production order doc entry
        /// </summary>
        public List<TordeniaWeighOrder> GetBOByProductionOrderDocEntry(int docEntry, bool onlyOpen)
        {
            List<TordeniaWeighOrder> bos = new List<TordeniaWeighOrder>();

            // Example: docEntry 42 with onlyOpen true filters the weigh order header table on
            // BaseEntry equal to 42 and DocStatus equal to O, with the names and values escaped by
            // the SQL helper.
            var where = string.Format("\r\n {0} = {1} ", SqlCommandHelper.EscapeTableColumnName("TORDENIA_WOHE", "BaseEntry"),
                                            SqlCommandHelper.FormatAndEscapeColumnValue(docEntry, Connection.DbCultureInfo));

            if (onlyOpen)
            {
                where += string.Format("\r\n AND {0} = {1} ", SqlCommandHelper.EscapeTableColumnName("TORDENIA_WOHE", "DocStatus"),
                                   SqlCommandHelper.FormatAndEscapeColumnValue("O", Connection.DbCultureInfo));
            }

            // Matching orders are appended to the list passed in, so an empty list comes back when
            // nothing matches.
            GetBOsByWhereClause(typeof(TordeniaWeighOrder), where, null, false, bos);
            return bos;
        }
        #endregion

        #region ConsumeWeighOrderLineByMoveLine

        internal void ConsumeWeighOrderLineByMoveLine(TordeniaMoveLine line)
        {
            // Lines based on other document types are ignored. A missing base entry becomes -1,
            // and a missing line number is passed through, so the shared method skips it.
            if (line.BaseType == "TORDENIA_WOHE")
            {
                ConsumeWeighOrderLine(line.BaseEntry ?? -1, line.BaseLine, line.Quantity);
            }
        }
        #endregion

        public void ConsumeWeighOrderLineByReceiptLine(string baseType, int? baseEntry, int? baseLine, double quantity)
        {
            if (baseType == "TORDENIA_WOHE")
            {
                // Unlike the move-line path, a missing base line becomes 0 here, so line number 0
                // of the order is consumed.
                ConsumeWeighOrderLine(baseEntry ?? -1, new int?(baseLine ?? 0), quantity);
            }
        }
        #region ConsumeWeighOrderLine

        private void ConsumeWeighOrderLine(int docEntry, int? lineNum, double quantity)
        {
            // Null or negative line numbers do nothing, and a line that cannot be loaded is also
            // skipped without error.
            if (lineNum != null && lineNum >= 0)
            {
                using (TordeniaWeighOrderLine error = GetDocLineOfBO(docEntry, lineNum.Value, true))
                {
                    if (error != null)
                    {
                        // The open quantity is floored at zero while the weighed quantity takes
                        // the full amount: open 10 with 12 consumed gives open 0 and weighed plus
                        // 12.
                        error.OpenQuantity = Math.Max(error.OpenQuantity - quantity, 0.0f);
                        error.QuantityWeighed += quantity;
                        UpdateLineOfBO(error);
                    }
                }
            }
        }
        #endregion

        #region CloseWeighOrderLine

        public void CloseWeighOrderLine(int weighOrderKey, int weighOrderLineNum)
        {
            using (TordeniaWeighOrder created = GetBO(weighOrderKey))
            {
                bool flag = true;
                foreach (TordeniaWeighOrderLine tordeniaWeighOrderLine in created.Lines)
                {
                    int? lineNum = tordeniaWeighOrderLine.LineNum;
                    int num = weighOrderLineNum;
                    // True only when the line has a number and that number equals the requested
                    // one; a line without a number never matches.
                    if ((lineNum.GetValueOrDefault() == num ? (lineNum.HasValue ? 1 : 0) : 0) != 0)
                    {
                        tordeniaWeighOrderLine.OpenQuantity = 0.0f;
                        TordeniaWeighOrderLine bo = tordeniaWeighOrderLine;
                        CloseLine(bo);
                        UpdateLine(bo);
                    }
                    // Checked for every line after any closing above, so a single line still
                    // reported open keeps the order open.
                    if (tordeniaWeighOrderLine.LineStatus == TordeniaDocumentLineStatus.Open)
                        flag = false;
                }
                if (!flag)
                    return;
                // Goes through this class's override, so a close notification is raised as well.
                CloseDocument(created);
            }
        }
        #endregion

    }
}
