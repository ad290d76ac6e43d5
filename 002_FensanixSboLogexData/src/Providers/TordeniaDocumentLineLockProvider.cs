using System;

using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Providers.Generics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the document line locks (TORDENIA_DOLL): the quantity of a sales or transfer
    /// document line (per transactional info) that open pick list proposals have taken.
    /// </summary>
    public class TordeniaDocumentLineLockProvider : TordeniaDataInternalKeyProvider<TordeniaDocumentLineLock>
    {
        public TordeniaDocumentLineLockProvider(TordeniaDbConnection conn)
        {
            Connection = conn;
        }

        /// <summary>
        /// The lock of the document line for the transactional info; null when there is none.
        /// </summary>
        public TordeniaDocumentLineLock GetDocumentLineLockByDocument(string objType, int docEntry, int lineNum, int? itemTransactionalInfoKey)
        {
            object key = ProviderCommands.Scalar(Connection, "SELECT MIN(\"InternalKey\") FROM \"TORDENIA_DOLL\" WHERE \"ObjType\" = @p0 AND \"DocEntry\" = @p1 AND \"LineNum\" = @p2"
                + " AND (\"ItemTransactionalInfoKey\" = @p3 OR (@p3 IS NULL AND \"ItemTransactionalInfoKey\" IS NULL))", objType, docEntry, lineNum, itemTransactionalInfoKey);
            return key == null ? null : GetBO(Convert.ToInt32(key));
        }

        /// <summary>
        /// Adds the quantity of the proposal line to the lock of the document line it is based on.
        /// </summary>
        public void LockQuantitySalesOrderLineByPickListProposalLine(TordeniaPickListProposalLine line)
        {
            using (TordeniaDocumentLineLock documentLineLock = GetDocumentLineLockByDocument(line.BaseType, line.BaseEntry.Value, line.BaseLine.Value, line.ItemTransactionalInfoKey))
            {
                if (documentLineLock != null)
                {
                    documentLineLock.LockedQuantity += line.Quantity;
                    if (line.QuantityUom2 != null)
                    {
                        documentLineLock.LockedQuantityUom2 = (documentLineLock.LockedQuantityUom2 ?? 0) + line.QuantityUom2;
                    }

                    UpdateBO(documentLineLock);
                    return;
                }
            }

            using (TordeniaDocumentLineLock documentLineLock = GetNewBO())
            {
                documentLineLock.ObjType = line.BaseType;
                documentLineLock.DocEntry = line.BaseEntry.Value;
                documentLineLock.LineNum = line.BaseLine.Value;
                documentLineLock.ItemTransactionalInfoKey = line.ItemTransactionalInfoKey;
                documentLineLock.LockedQuantity = line.Quantity;
                documentLineLock.LockedQuantityUom2 = line.QuantityUom2;
                AddBO(documentLineLock);
            }
        }

        /// <summary>
        /// Takes what is still open of the proposal line off the lock of the document line it is
        /// based on; a lock with nothing left is removed.
        /// </summary>
        public void UnlockQuantitySalesOrderLineByPickListProposalLine(TordeniaPickListProposalLine line)
        {
            if (line.BaseEntry == null || line.BaseLine == null)
            {
                return;
            }

            using (TordeniaDocumentLineLock documentLineLock = GetDocumentLineLockByDocument(line.BaseType, line.BaseEntry.Value, line.BaseLine.Value, line.ItemTransactionalInfoKey))
            {
                if (documentLineLock == null)
                {
                    return;
                }

                documentLineLock.LockedQuantity -= line.OpenQuantity;
                if (documentLineLock.LockedQuantityUom2 != null && line.QuantityUom2 != null && line.Quantity != 0)
                {
                    documentLineLock.LockedQuantityUom2 -= line.QuantityUom2 * line.OpenQuantity / line.Quantity;
                }

                if (documentLineLock.LockedQuantity <= 0)
                {
                    DeleteBO(documentLineLock);
                }
                else
                {
                    UpdateBO(documentLineLock);
                }
            }
        }
    }
}
