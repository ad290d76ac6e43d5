// Stand-in for the maker's framework (Fensanix.Foundation): the provider of documents (a header keyed by DocEntry, lines by DocEntry and LineNum).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Transactions;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;
using Fensanix.Foundation.Data.Sbo.Providers.Base;
using Fensanix.Foundation.Diagnostics;

namespace Fensanix.Foundation.Data.Sbo.Providers.Generics
{
    /// <summary>
    /// DocEntry is given on add: one more than the highest of the table; a line without LineNum gets
    /// one more than the highest of its document (the first line 0). AddLine stores a line of a
    /// stored document, DeleteLine removes one; UpdateBO uses them for lines added or removed.
    /// </summary>
    public class TordeniaDocumentProvider<THeader, TLine> : TordeniaBusinessObjectProvider<THeader>
        where THeader : TordeniaDocument<TLine>, new()
        where TLine : TordeniaDocumentLine, new()
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static readonly string[] s_lineKey = { "DocEntry", "LineNum" };

        public TordeniaDocumentProvider()
        {
        }

        public TordeniaDocumentProvider(TordeniaDbConnection conn) : base(conn)
        {
        }

        protected override string KeyColumn
        {
            get { return "DocEntry"; }
        }

        public THeader GetBO(int docEntry)
        {
            return GetBOByKey(docEntry, false);
        }

        public THeader GetBO(int docEntry, bool rollback)
        {
            return GetBOByKey(docEntry, rollback);
        }

        public override THeader GetNewBO()
        {
            THeader bo = base.GetNewBO();
            bo.DocStatus = TordeniaDocumentStatus.Open;
            return bo;
        }

        protected virtual TLine GetNewLine(THeader bo, bool autoLineNum)
        {
            var line = new TLine();
            line.DocEntry = bo.DocEntry;
            line.LineStatus = TordeniaDocumentLineStatus.Open;
            if (autoLineNum)
            {
                line.LineNum = NextLineNum(bo);
            }
            return line;
        }

        /// <summary>A new line, already added to the document's lines.</summary>
        public TLine GetNewAddedLine(THeader bo, bool autoLineNum = false)
        {
            TLine line = GetNewLine(bo, autoLineNum);
            bo.Lines.Add(line);
            return line;
        }

        private static int NextLineNum(THeader bo)
        {
            return bo.Lines.Where(l => l.LineNum.HasValue).Select(l => l.LineNum.Value + 1).DefaultIfEmpty(0).Max();
        }

        protected override void CheckBO(Collection<FensanixError> errors, THeader bo, bool baseDocumentIsClosing)
        {
            base.CheckBO(errors, bo, baseDocumentIsClosing);
            foreach (TLine line in bo.Lines)
            {
                CheckBOLine(errors, line);
            }
        }

        protected virtual void CheckBOLine(Collection<FensanixError> errors, TLine line)
        {
        }

        /// <summary>DocEntry is one more than the highest of the table; the lines are stored with the header; an ERP document then goes to the transaction notification.</summary>
        protected override void InsertBO(THeader bo)
        {
            bo.DocEntry = SboBusinessObjectPersister.NextValue(Connection, typeof(THeader), KeyColumn);
            if (bo.UserSign == null)
            {
                bo.UserSign = Connection.InternalKeySboUser;
            }
            base.InsertBO(bo);
            foreach (TLine line in bo.Lines.ToList())
            {
                line.DocEntry = bo.DocEntry;
                AddLine(bo, line);
            }
            if (bo.ObjType.All(char.IsDigit))
            {
                NumberErpDocument(bo);
                // The ERP hands each document it adds to its transaction notification.
                RunTransactionNotification(bo, SboTransactionType.Add);
            }
        }

        /// <summary>As the ERP does, an added document gets the next DocNum and its object type, on the header and the lines (where the tables have those columns).</summary>
        private void NumberErpDocument(THeader bo)
        {
            string header = Utilities.SboAttributeHelper.GetTableName(typeof(THeader));
            foreach (string table in new[] { header, Utilities.SboAttributeHelper.GetTableName(typeof(TLine)) })
            {
                if (SboBusinessObjectPersister.GetTableColumns(Connection, table).Contains("ObjType"))
                {
                    SboBusinessObjectPersister.Execute(Connection, "UPDATE " + SboBusinessObjectPersister.Quote(table) + " SET \"ObjType\" = @p0 WHERE \"DocEntry\" = @p1", bo.ObjType, bo.DocEntry);
                }
            }
            if (SboBusinessObjectPersister.GetTableColumns(Connection, header).Contains("DocNum"))
            {
                SboBusinessObjectPersister.Execute(Connection, "UPDATE " + SboBusinessObjectPersister.Quote(header) + " SET \"DocNum\" = @p0 WHERE \"DocEntry\" = @p1",
                    SboBusinessObjectPersister.NextValue(Connection, header, "DocNum"), bo.DocEntry);
            }
        }

        /// <summary>Stores the header and, unless onlyUpdateHeader, its lines: new ones are added, missing ones deleted.</summary>
        public override void UpdateBO(THeader bo, bool onlyUpdateHeader, bool baseDocumentIsClosing)
        {
            ThrowIfErrors(bo, IsUpdateBOValid(bo, baseDocumentIsClosing));
            using (TransactionScope scope = TordeniaDbConnection.GetNewTransactionScope())
            {
                if (SboBusinessObjectPersister.Update(Connection, bo, KeyColumn) == 0)
                {
                    throw new FensanixException(FensanixErrors.BusinessObjectNotFound(s_log, typeof(THeader).Name, bo.DocEntry));
                }
                if (!onlyUpdateHeader)
                {
                    List<TLine> stored = LoadLines(bo.DocEntry.Value, false);
                    foreach (TLine old in stored.Where(o => !bo.Lines.Any(l => l.LineNum == o.LineNum)))
                    {
                        DeleteLine(old);
                    }
                    foreach (TLine line in bo.Lines.ToList())
                    {
                        if (line.LineNum.HasValue && stored.Any(o => o.LineNum == line.LineNum))
                        {
                            UpdateLine(line);
                        }
                        else
                        {
                            AddLine(bo, line);
                        }
                    }
                }
                scope.Complete();
            }
        }

        /// <summary>Deletes the header and all its lines.</summary>
        public override void DeleteBO(THeader bo)
        {
            ThrowIfErrors(bo, IsDeleteBOValid(bo));
            using (TransactionScope scope = TordeniaDbConnection.GetNewTransactionScope())
            {
                SboBusinessObjectPersister.Delete(Connection, typeof(TLine), new[] { KeyColumn }, new object[] { bo.DocEntry });
                SboBusinessObjectPersister.Delete(Connection, typeof(THeader), new[] { KeyColumn }, new object[] { bo.DocEntry });
                scope.Complete();
            }
        }

        /// <summary>
        /// Adds the line to the document's lines; when the document is stored, the line is stored
        /// too, under the document's DocEntry.
        /// </summary>
        protected virtual void AddLine(SboBusinessObject bo, TordeniaBusinessObjectLine line)
        {
            var document = (THeader)bo;
            var docLine = (TLine)line;
            if (!document.Lines.Contains(docLine))
            {
                document.Lines.Add(docLine);
            }
            if (document.DocEntry == null)
            {
                return;
            }
            docLine.DocEntry = document.DocEntry;
            if (docLine.LineNum == null)
            {
                docLine.LineNum = System.Math.Max(NextLineNum(document), SboBusinessObjectPersister.NextValue(Connection, typeof(TLine), "LineNum", KeyColumn, document.DocEntry));
            }
            SboBusinessObjectPersister.Insert(Connection, docLine);
        }

        protected virtual void DeleteLine(TordeniaBusinessObjectLine line)
        {
            SboBusinessObjectPersister.Delete(Connection, typeof(TLine), s_lineKey, new object[] { line.DocEntry, line.LineNum });
        }

        public void UpdateLine(TLine line)
        {
            if (SboBusinessObjectPersister.Update(Connection, line, s_lineKey) == 0)
            {
                throw new FensanixException(FensanixErrors.BusinessObjectNotFound(s_log, typeof(TLine).Name, line.DocEntry + "/" + line.LineNum));
            }
        }

        public void UpdateLineOfBO(TLine line)
        {
            UpdateLine(line);
        }

        /// <summary>One line of a stored document, or null.</summary>
        public TLine GetDocLineOfBO(int docEntry, int lineNum, bool forUpdate)
        {
            var values = new List<object>();
            string where = SboBusinessObjectPersister.KeyCondition(typeof(TLine), s_lineKey, new object[] { docEntry, lineNum }, values);
            var lines = new List<TLine>();
            SboBusinessObjectPersister.Load(Connection, typeof(TLine), where, null, -1, forUpdate, lines, false, values);
            return lines.FirstOrDefault();
        }

        private List<TLine> LoadLines(int docEntry, bool forUpdate)
        {
            var values = new List<object>();
            string where = SboBusinessObjectPersister.KeyCondition(typeof(TLine), new[] { KeyColumn }, new object[] { docEntry }, values);
            var lines = new List<TLine>();
            SboBusinessObjectPersister.Load(Connection, typeof(TLine), where, SboBusinessObjectPersister.Quote("LineNum"), -1, forUpdate, lines, false, values);
            return lines;
        }

        /// <summary>Marks the line closed; it is stored with its document.</summary>
        protected virtual void CloseLine(TLine line)
        {
            line.LineStatus = TordeniaDocumentLineStatus.Closed;
        }

        /// <summary>Closes every open line and the document, and stores them; an unknown (null) document is refused.</summary>
        public virtual void CloseDocument(THeader document)
        {
            if (document == null)
            {
                throw new FensanixException(FensanixErrors.BusinessObjectNotFound(s_log, typeof(THeader).Name, null));
            }
            using (TransactionScope scope = TordeniaDbConnection.GetNewTransactionScope())
            {
                foreach (TLine line in document.Lines.Where(l => l.LineStatus == TordeniaDocumentLineStatus.Open).ToList())
                {
                    CloseLine(line);
                }
                document.DocStatus = TordeniaDocumentStatus.Closed;
                ThrowIfErrors(document, IsUpdateBOValid(document, false));
                SboBusinessObjectPersister.Update(Connection, document, KeyColumn);
                foreach (TLine line in document.Lines)
                {
                    UpdateLine(line);
                }
                scope.Complete();
            }
        }

        /// <summary>Closes every open document of the type, each as CloseDocument does.</summary>
        public void CloseAllDocuments()
        {
            var values = new List<object> { "O" };
            var open = new List<THeader>();
            SboBusinessObjectPersister.Load(Connection, typeof(THeader), SboBusinessObjectPersister.Quote("DocStatus") + " = @p0", null, -1, false, open, true, values);
            using (TransactionScope scope = TordeniaDbConnection.GetNewTransactionScope())
            {
                foreach (THeader document in open)
                {
                    CloseDocument(document);
                    document.Dispose();
                }
                scope.Complete();
            }
        }

        /// <summary>
        /// The consumer line takes its Quantity from the open quantity of the source line, which does
        /// not go below zero; the source line closes when nothing stays open. A closed line throws.
        /// </summary>
        protected virtual void ConsumeDocLineByDocLine<U>(TLine sourceLine, U consumerLine) where U : SboBusinessObject
        {
            if (sourceLine.LineStatus == TordeniaDocumentLineStatus.Closed)
            {
                throw new FensanixException(FensanixErrors.DocumentLineIsClosed(s_log, typeof(TLine).Name, sourceLine.DocEntry, sourceLine.LineNum));
            }
            PropertyInfo quantityProperty = consumerLine.GetType().GetProperty("Quantity");
            double quantity = System.Convert.ToDouble(quantityProperty.GetValue(consumerLine), CultureInfo.InvariantCulture);
            sourceLine.OpenQuantity = System.Math.Max(sourceLine.OpenQuantity - quantity, 0);
            if (sourceLine.OpenQuantity == 0)
            {
                CloseLine(sourceLine);
            }
            UpdateLine(sourceLine);
        }
    }
}
