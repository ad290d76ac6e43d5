/*
 * Converts between the data layer's types and those of the shared contracts namespace, aliased
 * SharedObjects. Every method builds new objects field by field and materializes collections with
 * ToList or an explicit loop, so no result holds a deferred query over its input.
 */
namespace Fensanix.Sbo.Logex.Data.DataObjects
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Foundation.Collections;
    using Foundation.Data.Sbo.DataObjects;
    using SharedObjects = Fensanix.Sbo.Logex.Shared.DataObjects;

    /// <summary>
    /// Copies between the data layer's objects ("Local") and the shared contracts of the API
    /// ("Shared"). A null input gives a null result.
    /// </summary>
    public static class Mapper
    {
        /// <summary>
        /// Copies only DocType and DocEntry into a new shared reference.
        /// </summary>
        public static SharedObjects.DocumentRefObject SharedDocumentRef(DocumentRef documentRef)
        {
            return documentRef == null ? null : new SharedObjects.DocumentRefObject { DocType = documentRef.DocType, DocEntry = documentRef.DocEntry };
        }

        /// <summary>
        /// Each element goes through SharedDocumentRef, so a null element becomes a null entry;
        /// ToList runs the query once and the Collection wraps that new list, so later changes to
        /// the source do not show in the result.
        /// </summary>
        public static Collection<SharedObjects.DocumentRefObject> SharedCollectionOfDocumentRefs(IEnumerable<DocumentRef> documentRefs)
        {
            return documentRefs == null ? null : new Collection<SharedObjects.DocumentRefObject>(documentRefs.Select(SharedDocumentRef).ToList());
        }

        /// <summary>
        /// Builds each DocumentRef through its two-argument constructor, keeping the input order.
        /// </summary>
        public static Collection<DocumentRef> LocalCollectionOfDocumentRefs(IEnumerable<SharedObjects.DocumentRefObject> documentRefs)
        {
            return documentRefs == null ? null : new Collection<DocumentRef>(documentRefs.Select(_ => new DocumentRef(_.DocType, _.DocEntry)).ToList());
        }

        /// <summary>
        /// The ?. operator makes a null input give null; this method returns a List, not a
        /// Collection like the methods around it.
        /// </summary>
        public static List<DocumentLineRef> LocalListOfDocumentLineRefs(IEnumerable<SharedObjects.DocumentLineRefObject> documentLineRefs)
        {
            return documentLineRefs?.Select(_ => new DocumentLineRef(_.DocType, _.DocEntry, _.LineNum)).ToList();
        }

        /// <summary>
        /// Copies the three header values and rebuilds each line as a new shared line with the same
        /// six values, keeping line order.
        /// </summary>
        public static SharedObjects.Beas.ProcessBeasRequestResult SharedBeasResult(BeasRequestResult result)
        {
            if (result == null)
            {
                return null;
            }

            return new SharedObjects.Beas.ProcessBeasRequestResult
            {
                TargetLocationCode = result.TargetLocationCode,
                PickListDocEntry = result.PickListDocEntry,
                IsPickListReady = result.IsPickListReady,
                Lines = result.Lines.Select(_ => new SharedObjects.Beas.ProcessBeasRequestResultLine
                {
                    BeasDocEntry = _.BeasDocEntry,
                    BeasLineNumber = _.BeasLineNumber,
                    ItemCode = _.ItemCode,
                    Quantity = _.Quantity,
                    LUID = _.LUID,
                    ResultInfo = _.ResultInfo
                }).ToList()
            };
        }

        /// <summary>
        /// Builds one local unit per shared unit, in input order, copying the SSCC and each line's
        /// base reference, item, quantity, batch number and best before date.
        /// </summary>
        public static Collection<LogisticUnitGoodsReceipt> LocalCollectionOfLogisticUnitGoodsReceipts(IEnumerable<SharedObjects.LogisticUnitGoodsReceipt> logisticUnits)
        {
            if (logisticUnits == null)
            {
                return null;
            }

            var result = new Collection<LogisticUnitGoodsReceipt>();
            foreach (SharedObjects.LogisticUnitGoodsReceipt logisticUnit in logisticUnits)
            {
                var local = new LogisticUnitGoodsReceipt { SSCC = logisticUnit.SSCC };
                // A null Lines is read as empty, so the unit is still added, with no lines.
                // Example: two shared units, the first with three lines and the second with null
                // Lines, give two local units with three and zero lines.
                foreach (SharedObjects.LogisticUnitGoodsReceiptLine line in logisticUnit.Lines ?? Enumerable.Empty<SharedObjects.LogisticUnitGoodsReceiptLine>())
                {
                    local.Lines.Add(new LogisticUnitGoodsReceiptLine
                    {
                        BaseEntry = line.BaseEntry,
                        BaseLine = line.BaseLine,
                        ItemCode = line.ItemCode,
                        Quantity = line.Quantity,
                        BatchNumber = line.BatchNumber,
                        BestBeforeDate = line.BestBeforeDate
                    });
                }
                result.Add(local);
            }
            return result;
        }

        /// <summary>
        /// Keeps every key of the input; a null collection stays null under its key, and otherwise
        /// each QualityValueInfo is copied to a new local one with only Code and Value.
        /// </summary>
        public static TordeniaDictionary<string, Collection<QualityValueInfo>> LocalDictionaryOfQualityValueInfoCollections(IDictionary<string, Collection<SharedObjects.QualityValueInfo>> qualityValueInfos)
        {
            if (qualityValueInfos == null)
            {
                return null;
            }

            var result = new TordeniaDictionary<string, Collection<QualityValueInfo>>();
            foreach (KeyValuePair<string, Collection<SharedObjects.QualityValueInfo>> pair in qualityValueInfos)
            {
                result.Add(pair.Key, pair.Value == null ? null : new Collection<QualityValueInfo>(pair.Value.Select(_ => new QualityValueInfo { Code = _.Code, Value = _.Value }).ToList()));
            }
            return result;
        }
    }
}
