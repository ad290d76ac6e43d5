/*
 * Merges one incoming document line into a stock transfer business object.
 * AddDocumentLineInfoToBOMBO finds or creates the target line, adds up its quantities, and
 * maintains its batch and serial rows. It then calls the stock-transfer overload of
 * AddDocumentLineInfoSpecialValuesToBOMBOLine, which appends the per-unit detail values as
 * '|'-separated segments, so several inputs merged into one line leave parallel lists. Serial
 * numbers and zone reasons are gathered in caller-owned dictionaries keyed by line number. The
 * caller passes these by ref across repeated calls for the same document. Item master data comes
 * from a cache dictionary first and from the item provider on a miss.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Convertors;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.XmlSerializing;
using Fensanix.Foundation.Utilities;
using Fensanix.Sbo.Logex.Data.DataObjects;
using Fensanix.Sbo.Logex.Data.Providers;

namespace Fensanix.Sbo.Logex.Data.Utilities
{
    /// <summary>
    /// Holds only static members, so it is used without creating an instance.
    /// </summary>
    public class DocumentInfoHelperBase
    {
        #region BOMBO

        /// <summary>
        /// Creates new or takes existing document line from BOMBODocument and assigns values from DocumentLineInfo object.
        /// </summary>
        public static TordeniaStockTransferBOMBOLinesRow AddDocumentLineInfoToBOMBO(DocumentLineInfo lineInfo,  TordeniaStockTransferBOMBO bo,  TordeniaDictionary<string, TordeniaItemInfo> itemInfosCache, TordeniaDbConnection connection, ref TordeniaDictionary<int, TordeniaDictionary<string, SerialNumberDetails>> listOfSerialNumbersByLineNum, ref TordeniaDictionary<int, TordeniaDictionary<string, Collection<ReasonInfo>>> listOfReasonsByZoneTypesByLineNum)
        {
            TordeniaStockTransferBOMBOLinesRow currentDocumentLine;
			// A null cache is replaced by a local dictionary that is not handed back to the
			// caller, so caching then lasts only for this call.
			if (itemInfosCache == null) { itemInfosCache = new TordeniaDictionary<string, TordeniaItemInfo>(); }
            var itemAllConnectionsProvider = new TordeniaItemAllConnectionsProvider(connection);
            // Because these two are passed by ref, dictionaries created here go back to the
            // caller, who must pass them in again so that data for one document accumulates across
            // calls.
            if (listOfSerialNumbersByLineNum == null) { listOfSerialNumbersByLineNum = new TordeniaDictionary<int, TordeniaDictionary<string, SerialNumberDetails>>(); }
            if (listOfReasonsByZoneTypesByLineNum == null) { listOfReasonsByZoneTypesByLineNum = new TordeniaDictionary<int, TordeniaDictionary<string, Collection<ReasonInfo>>>(); }
            // Indexes the existing lines by base type, base entry, base line and item code, so an
            // input for the same source line and item merges into that line instead of adding one;
            // when two lines share a key, the first is kept.
            var existingLines = new TordeniaDictionary<string, TordeniaStockTransferBOMBOLinesRow>();
            foreach (var line in bo.StockTransfer_Lines)
            {
                var key = String.Join("|", line.BaseType, line.BaseEntry, line.BaseLine, line.ItemCode);
                if (!existingLines.ContainsKey(key))
                {
                    existingLines.Add(key, line);
                }
            }
            // Only inputs that refer to a base document can merge; all others get a new line in
            // the else branch. A missing entry or line becomes "0" in the key, e.g. type T, entry
            // 120, no base line, item A1 gives "T|120|0|A1".
            if (lineInfo.BaseEntry != null || lineInfo.BaseLine != null)
            {
                String key = String.Join("|",
                    lineInfo.BaseTypeForInv, lineInfo.BaseEntry == null ? "0" : lineInfo.BaseEntry.ToString(), lineInfo.BaseLine == null ? "0" : lineInfo.BaseLine.ToString(),lineInfo.ItemCode);
                if (existingLines.ContainsKey(key))
                {
                    currentDocumentLine = existingLines[key];
                }
                else
                {
                    currentDocumentLine = bo.GetNewAddedStockTransferLine();
                    currentDocumentLine.BaseType = lineInfo.BaseTypeForInv.ToString();
                    if (lineInfo.BaseEntry != null) currentDocumentLine.BaseEntry = (long)lineInfo.BaseEntry;
                    if (lineInfo.BaseLine != null) currentDocumentLine.BaseLine = (long)lineInfo.BaseLine;
                    // Keeps the local index in step within this call; the index is rebuilt from
                    // bo.StockTransfer_Lines on every call.
                    existingLines.Add(key, currentDocumentLine);
                }
            }
            else
            {
                currentDocumentLine = bo.GetNewAddedStockTransferLine();
            }

            // Quantities are added rather than assigned, so merged inputs sum up: a line holding 5
            // becomes 8 after an input of 3.
            currentDocumentLine.Quantity += lineInfo.Quantity;
            if (lineInfo.QuantityUom2 != null)
            {
                currentDocumentLine.U_TORDENIA_QTY2 += lineInfo.QuantityUom2.Value;
            }
            // The unit of measure and the values below replace earlier ones when given, while the
            // two warehouse codes are written even when null.
            if (!String.IsNullOrEmpty(lineInfo.Uom2))
            {
                currentDocumentLine.U_TORDENIA_UOM2 = lineInfo.Uom2;
            }
            // Item code and description are not written for opening-balance inputs.
            if (lineInfo.BaseType != BaseType.InventoryOpeningBalance)
                {
                    currentDocumentLine.ItemCode = lineInfo.ItemCode;
                    if (lineInfo.ItemDescription != null) currentDocumentLine.ItemDescription = lineInfo.ItemDescription;
                }
            currentDocumentLine.WarehouseCode = lineInfo.WarehouseCode;
            currentDocumentLine.FromWarehouseCode = lineInfo.FromWarehouseCode;
            if (lineInfo.UnitPrice != null) currentDocumentLine.UnitPrice = lineInfo.UnitPrice.Value;
            if (lineInfo.Rate != null) currentDocumentLine.Rate = lineInfo.Rate.Value;
            if (lineInfo.ProductionRun != null) currentDocumentLine.U_TORDENIA_PRDR = (long)lineInfo.ProductionRun;
            if (lineInfo.ProductionBatch != null) currentDocumentLine.U_TORDENIA_PRDB = (long)lineInfo.ProductionBatch;
            // The Tordenia base reference is nested: the entry is written only with a non-empty
            // type, and the line only with an entry.
            if (!string.IsNullOrEmpty(lineInfo.TordeniaBaseType))
            {
                currentDocumentLine.U_TORDENIA_BATY = lineInfo.TordeniaBaseType;
                if (lineInfo.TordeniaBaseEntry != null)
                {
                    currentDocumentLine.U_TORDENIA_BAEN = (long)lineInfo.TordeniaBaseEntry;
                    if (lineInfo.TordeniaBaseLine != null) currentDocumentLine.U_TORDENIA_BALI = (long)lineInfo.TordeniaBaseLine;
                }
            }
            if (lineInfo.ReasonInfo != null)
            {
                if (!string.IsNullOrEmpty(lineInfo.ReasonInfo.ReasonCode))
                {
                    currentDocumentLine.U_TORDENIA_RSNC = lineInfo.ReasonInfo.ReasonCode;
                }
                if (!string.IsNullOrEmpty(lineInfo.ReasonInfo.ReasonFreeText))
                {
                    currentDocumentLine.U_TORDENIA_UFTX = lineInfo.ReasonInfo.ReasonFreeText;
                }
            }

            // Looks in the cache first and asks the provider only on a miss, storing a non-null
            // result; the item data drives the batch, expiry and serial handling and the quantity
            // rounding below.
            TordeniaItemInfo itemInfo = null;
            itemInfosCache?.TryGetValue(lineInfo.ItemCode, out itemInfo);
            if (itemInfo == null)
            {
                itemInfo = itemAllConnectionsProvider.GetCachedItemInfo(lineInfo.ItemCode);
                if (itemInfo != null) itemInfosCache?.Add(lineInfo.ItemCode, itemInfo);
            }

            // A batch row on this line with the same number, compared case-insensitively, gets the
            // rounded inventory quantity added. Otherwise a new batch row is made, but only for a
            // positive quantity, so a zero or negative quantity without a matching batch adds no
            // row.
            if (itemInfo.HasBatchnumber)
            {
                bool existBatchInLine = false;
                foreach (var batchNumber in bo.BatchNumbers.Where(bn => bn.BaseLineNumber == currentDocumentLine.LineNum))
                {
                    if (String.Compare(batchNumber.BatchNumber, lineInfo.BatchNumber1, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        batchNumber.Quantity += TordeniaItemAllConnectionsProvider.RoundQuantity(itemInfo, lineInfo.InventoryQuantity);
                        existBatchInLine = true;
                        break;
                    }
                }
                if (!existBatchInLine && lineInfo.InventoryQuantity > 0.0)                {
                    var bn = bo.GetNewAddedBatchNumber(currentDocumentLine);
                    bn.BatchNumber = lineInfo.BatchNumber1;
                    // The expiry date is set only when the item tracks best-before dates and the
                    // input carries one.
                    if (itemInfo.HasBestBeforeDate)
                    {
                        if (lineInfo.BestBeforeDate != null)
                        {
                            bn.ExpiryDate = TordeniaXmlBOHelper.DateAsString(lineInfo.BestBeforeDate.Value);
                        }
                    }
                    bn.Quantity = TordeniaItemAllConnectionsProvider.RoundQuantity(itemInfo, lineInfo.InventoryQuantity);
                }
            }
            // With a stock transfer line as the argument, C# picks the stock-transfer overload
            // below, which appends this input's detail values to the line's '|' lists.
            AddDocumentLineInfoSpecialValuesToBOMBOLine(currentDocumentLine, lineInfo, itemInfo, connection.DbCultureInfo);
            if (lineInfo.ListOfSerialNumbers != null && lineInfo.ListOfSerialNumbers.Count > 0)
            {
                TordeniaDictionary<string, SerialNumberDetails> listOfSerialNumbers;
                // Serial numbers are gathered per document line number. Add on a key already there
                // is left to TordeniaDictionary.
                if (!listOfSerialNumbersByLineNum.TryGetValue((int)currentDocumentLine.LineNum, out listOfSerialNumbers))
                {
                    listOfSerialNumbersByLineNum.Add((int)currentDocumentLine.LineNum, listOfSerialNumbers = new TordeniaDictionary<string, SerialNumberDetails>());
                }
                foreach (var serNum in lineInfo.ListOfSerialNumbers)
                {
                    listOfSerialNumbers.Add(serNum.Key, serNum.Value);
                }
                // Serial rows go into the business object only for items with SAP serial numbers;
                // for other items the serials live only in the dictionary filled above.
                if (itemInfo.HasSAPSerialNumber)
                {
                    foreach (var lotNum in lineInfo.ListOfSerialNumbers.Keys)
                    {
                        var sn = bo.GetNewAddedSerialNumber(currentDocumentLine);
                        // Each key of the input's serial dictionary becomes an internal serial
                        // number, and the system serial number is copied only when present.
                        sn.InternalSerialNumber = lotNum;                        
                        var newSerNumber = lineInfo.ListOfSerialNumbers[lotNum];
                        if (newSerNumber.SystemSerialNumber != null) { sn.SystemSerialNumber = (long)newSerNumber.SystemSerialNumber; }
                    }
                }
            }
            // Reasons are grouped by line number, then by zone type key, and each reason is added
            // at most once per zone, as judged by Contains.
            if (lineInfo.ListOfReasonsByZoneTypes != null && lineInfo.ListOfReasonsByZoneTypes.Count > 0)
            {
                TordeniaDictionary<string, Collection<ReasonInfo>> listOfReasons;
                if (!listOfReasonsByZoneTypesByLineNum.TryGetValue((int)currentDocumentLine.LineNum, out listOfReasons))
                {
                    listOfReasonsByZoneTypesByLineNum.Add((int)currentDocumentLine.LineNum, listOfReasons = new TordeniaDictionary<string, Collection<ReasonInfo>>());
                }
                foreach (var zone in lineInfo.ListOfReasonsByZoneTypes)
                {
                    Collection<ReasonInfo> rl;
                    if (!listOfReasons.TryGetValue(zone.Key, out rl)) listOfReasons.Add(zone.Key, rl = new Collection<ReasonInfo>());
                    if (!rl.Contains(zone.Value)) rl.Add(zone.Value);
                }
            }
            // The returned line may already hold data from earlier inputs merged into it.
            return currentDocumentLine;
        }

        /// <summary>
        /// Adds document line info information to BOMBO document line item.
        /// </summary>
        public static void AddDocumentLineInfoSpecialValuesToBOMBOLine(TordeniaBOMBODocumentLinesRow line, DocumentLineInfo lineInfo, TordeniaItemInfo itemInfo, CultureInfo dbCultureInfo)
        {
            // The carrier flag is stored as the string form of the column value that the convertor
            // returns.
            var convertor = new SboBooleanConvertor();
            line.U_TORDENIA_ISLC = convertor.ConvertBOPropertyToColumn(lineInfo.IsLogisticCarrier).ToString();

            // Chooses overwrite or append mode once, before any field changes. If TordeniaQuantity
            // already has a non-empty first '|' segment, an earlier input was written and every
            // field gets '|' plus the new value appended; otherwise each field is replaced by the
            // new value alone.
            String newMultipleStringDelimiter = "";
            var value1 = line.TordeniaQuantity;
            if (value1 != null)
            {
                var v = SeparatorDefinition.Split(value1);
                if (v.Length > 0 && !String.IsNullOrEmpty(v[0].ToString()))
                    newMultipleStringDelimiter = SeparatorDefinition.SEPARATORVALUE.ToString();
            }
            bool isNotMultipleDataSet = String.IsNullOrEmpty(newMultipleStringDelimiter);

            // Example: a first call with batch B1 and quantity 5 leaves BatchNumber1 "B1" and
            // TordeniaQuantity "5". A second call with B2 and 3 finds "5" and yields "B1|B2" and
            // "5|3". An absent value adds an empty segment, so segment positions stay aligned.
            line.U_TORDENIA_BBDT = (isNotMultipleDataSet ? "" : (line.U_TORDENIA_BBDT)) + newMultipleStringDelimiter + (lineInfo.BestBeforeDate.HasValue? lineInfo.BestBeforeDate.Value.ToString("yyyyMMdd"): "");
            line.QualityStatusCode = (isNotMultipleDataSet? "" : (line.QualityStatusCode)) + newMultipleStringDelimiter + lineInfo.QualityStatusCode;
            line.BatchNumber1 = (isNotMultipleDataSet ? "" : (line.BatchNumber1)) + newMultipleStringDelimiter + lineInfo.BatchNumber1;
            line.BatchNumber2 = (isNotMultipleDataSet ? "" : (line.BatchNumber2)) + newMultipleStringDelimiter + lineInfo.BatchNumber2;
            line.LogisticUnitIdentificationKey = (isNotMultipleDataSet ? "" : (line.LogisticUnitIdentificationKey)) + newMultipleStringDelimiter + (lineInfo.LogisticUnitIdentKey.HasValue ? lineInfo.LogisticUnitIdentKey.Value.ToString() : "");
            line.SSCC = (line.SSCC) + newMultipleStringDelimiter + lineInfo.SSCC;
            line.StorageLocationCode = (isNotMultipleDataSet ? "" : (line.StorageLocationCode)) + newMultipleStringDelimiter + lineInfo.StorageLocationCode;
            // Rounded to the item's unit decimals, or to 6 without item data, and formatted in the
            // database culture; this value is what the next call checks to choose its mode.
            line.TordeniaQuantity = (isNotMultipleDataSet ? "" : (line.TordeniaQuantity)) + newMultipleStringDelimiter + FormattingHelper.RoundSAPDecimal(lineInfo.InventoryQuantity, itemInfo?.UomDecimals ?? 6).ToString(dbCultureInfo);
            line.TordeniaQuantityUOM2 = (isNotMultipleDataSet ? "" : (line.TordeniaQuantityUOM2)) + newMultipleStringDelimiter + (lineInfo.QuantityUom2.HasValue ? lineInfo.QuantityUom2.Value.ToString(dbCultureInfo) : "");
            
            line.MasterLogisticUnitIdentificationKey = (isNotMultipleDataSet ? "" : (line.MasterLogisticUnitIdentificationKey)) + newMultipleStringDelimiter + (lineInfo.MasterLUID.HasValue ? lineInfo.MasterLUID.Value.ToString() : "");
        }
        #endregion

        #region Stock Transfer BO

        /// <summary>
        /// Adds document line info information to stock transfer BOMBO document line item.
        /// </summary>
        public static void AddDocumentLineInfoSpecialValuesToBOMBOLine(TordeniaStockTransferBOMBOLinesRow line, DocumentLineInfo lineInfo, TordeniaItemInfo itemInfo, CultureInfo dbCultureInfo)
        {
            // Unlike the other overload, the converted value is cast with as, so the field gets
            // null when the convertor does not return a string.
            var convertor = new SboBooleanConvertor();
            line.U_TORDENIA_ISLC = convertor.ConvertBOPropertyToColumn(lineInfo.IsLogisticCarrier) as string;

            String newMultipleStringDelimiter = "";
            // U_TORDENIA_QUAN plays the part of TordeniaQuantity: a non-empty first segment there switches
            // all fields to appending.
            var value1 = line.U_TORDENIA_QUAN;
            // The check runs before U_TORDENIA_QUAN is rewritten at the end, so every field in
            // this call uses the same mode.
            if (value1 != null)
            {
                var v = SeparatorDefinition.Split(value1);
                if (v.Length > 0 && !String.IsNullOrEmpty(v[0].ToString()))
                    newMultipleStringDelimiter = SeparatorDefinition.SEPARATORVALUE.ToString();
            }
            bool isNotMultipleDataSet = String.IsNullOrEmpty(newMultipleStringDelimiter);

            // Besides the fields of the other overload, the source quality status, source logistic
            // unit and source storage location are kept in the same parallel '|' lists, so their
            // segments line up with the matching target segments.
            line.U_TORDENIA_BBDT = (isNotMultipleDataSet ? "" : (line.U_TORDENIA_BBDT)) + newMultipleStringDelimiter + (lineInfo.BestBeforeDate.HasValue? lineInfo.BestBeforeDate.Value.ToString("yyyyMMdd"): "");
            line.U_TORDENIA_QYSC = (isNotMultipleDataSet ? "" : (line.U_TORDENIA_QYSC)) + newMultipleStringDelimiter + lineInfo.QualityStatusCode;
            line.U_TORDENIA_SQSC = (isNotMultipleDataSet ? "" : (line.U_TORDENIA_SQSC)) + newMultipleStringDelimiter + lineInfo.SourceQualityStatus;
            line.U_TORDENIA_BATC = (isNotMultipleDataSet ? "" : (line.U_TORDENIA_BATC)) + newMultipleStringDelimiter + lineInfo.BatchNumber1;
            line.U_TORDENIA_BAT2 = (isNotMultipleDataSet ? "" : (line.U_TORDENIA_BAT2)) + newMultipleStringDelimiter + lineInfo.BatchNumber2;
            line.U_TORDENIA_LUID = (isNotMultipleDataSet ? "" : (line.U_TORDENIA_LUID)) + newMultipleStringDelimiter + (lineInfo.LogisticUnitIdentKey.HasValue ? lineInfo.LogisticUnitIdentKey.Value.ToString() : "");
            line.U_TORDENIA_SLUI = (isNotMultipleDataSet ? "" : (line.U_TORDENIA_SLUI)) + newMultipleStringDelimiter + (lineInfo.SourceLogisticUnitIdentificationKey.HasValue ? lineInfo.SourceLogisticUnitIdentificationKey.Value.ToString() : "");
            line.U_TORDENIA_SSCC = (isNotMultipleDataSet ? "" : (line.U_TORDENIA_SSCC)) + newMultipleStringDelimiter + lineInfo.SSCC;
            line.U_TORDENIA_LOCO = (isNotMultipleDataSet ? "" : (line.U_TORDENIA_LOCO)) + newMultipleStringDelimiter + lineInfo.StorageLocationCode;
            line.U_TORDENIA_SLOC = (isNotMultipleDataSet ? "" : (line.U_TORDENIA_SLOC)) + newMultipleStringDelimiter + lineInfo.SourceStorageLocationCode;
            // Rounded to the item's unit decimals, or to 6 when itemInfo is null, and formatted
            // with the database culture.
            line.U_TORDENIA_QUAN = (isNotMultipleDataSet ? "" : (line.U_TORDENIA_QUAN)) + newMultipleStringDelimiter + FormattingHelper.RoundSAPDecimal(lineInfo.InventoryQuantity, itemInfo?.UomDecimals ?? 6).ToString(dbCultureInfo);
            line.U_TORDENIA_PQY2 = (isNotMultipleDataSet ? "" : (line.U_TORDENIA_PQY2)) + newMultipleStringDelimiter + (lineInfo.QuantityUom2.HasValue ? lineInfo.QuantityUom2.Value.ToString(dbCultureInfo) : "");
            line.U_TORDENIA_MLUI = (isNotMultipleDataSet ? "" : (line.U_TORDENIA_MLUI)) + newMultipleStringDelimiter + (lineInfo.MasterLUID.HasValue ? lineInfo.MasterLUID.Value.ToString() : "");
        }
        #endregion
    }
}
