// Stand-in for the maker's framework (Fensanix.Foundation): the ERP's XML import/export form of documents.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Fensanix.Foundation.Data.Sbo.BusinessObjects.XmlSerializing
{
    /// <summary>The object type and format version of an XML business object.</summary>
    public class TordeniaBOMAdmInfo
    {
        public int Object { get; set; }

        public int Version { get; set; }
    }

    /// <summary>The root of an XML document; TSelf is the derived class that is serialized.</summary>
    public abstract class TordeniaBOM<TSelf, TBO> where TBO : new()
    {
        [XmlElement("BO")]
        public TBO BO { get; set; } = new TBO();

        /// <summary>The XML of the whole document.</summary>
        public string Serialize()
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(TSelf)).Serialize(writer, this);
                return writer.ToString();
            }
        }
    }

    /// <summary>A sales, purchase or production document: header rows and line rows.</summary>
    public class TordeniaBOMDocument<TSelf, TRow, TLinesRow> : TordeniaBOM<TSelf, TordeniaBOMBODocument<TRow, TLinesRow>>
        where TRow : new()
        where TLinesRow : new()
    {
    }

    public class TordeniaBOMBODocument<TRow, TLinesRow> where TRow : new()
    {
        public TordeniaBOMAdmInfo AdmInfo { get; set; } = new TordeniaBOMAdmInfo();

        [XmlArray("Documents"), XmlArrayItem("row")]
        public List<TRow> Documents { get; set; } = new List<TRow> { new TRow() };

        [XmlArray("Document_Lines"), XmlArrayItem("row")]
        public List<TLinesRow> Document_Lines { get; set; } = new List<TLinesRow>();
    }

    public class TordeniaBOMBODocumentRow
    {
    }

    /// <summary>A document line; the add-on's values of merged lines are kept as separated segments.</summary>
    public class TordeniaBOMBODocumentLinesRow
    {
        public string U_TORDENIA_ISLC { get; set; }

        public string U_TORDENIA_BBDT { get; set; }

        public string TordeniaQuantity { get; set; }

        public string TordeniaQuantityUOM2 { get; set; }

        public string QualityStatusCode { get; set; }

        public string BatchNumber1 { get; set; }

        public string BatchNumber2 { get; set; }

        public string LogisticUnitIdentificationKey { get; set; }

        public string MasterLogisticUnitIdentificationKey { get; set; }

        public string SSCC { get; set; }

        public string StorageLocationCode { get; set; }
    }

    /// <summary>A stock transfer or stock transfer request.</summary>
    public class TordeniaStockTransferBOM<TSelf> : TordeniaBOM<TSelf, TordeniaStockTransferBOMBO>
    {
    }

    /// <summary>A stock transfer: its head, lines, and the batch and serial numbers of the lines.</summary>
    public class TordeniaStockTransferBOMBO
    {
        public TordeniaBOMAdmInfo AdmInfo { get; set; } = new TordeniaBOMAdmInfo();

        public TordeniaStockTransferBOMBOHeadRow Head { get; set; } = new TordeniaStockTransferBOMBOHeadRow();

        [XmlArray("StockTransfer_Lines"), XmlArrayItem("row")]
        public List<TordeniaStockTransferBOMBOLinesRow> StockTransfer_Lines { get; set; } = new List<TordeniaStockTransferBOMBOLinesRow>();

        [XmlArray("BatchNumbers"), XmlArrayItem("row")]
        public List<TordeniaStockTransferBOMBOBatchNumbersRow> BatchNumbers { get; set; } = new List<TordeniaStockTransferBOMBOBatchNumbersRow>();

        [XmlArray("SerialNumbers"), XmlArrayItem("row")]
        public List<TordeniaStockTransferBOMBOSerialNumbersRow> SerialNumbers { get; set; } = new List<TordeniaStockTransferBOMBOSerialNumbersRow>();

        /// <summary>A new line numbered after the last one (the first is 0).</summary>
        public TordeniaStockTransferBOMBOLinesRow GetNewAddedStockTransferLine()
        {
            var line = new TordeniaStockTransferBOMBOLinesRow { LineNum = StockTransfer_Lines.Count == 0 ? 0 : StockTransfer_Lines.Max(l => l.LineNum) + 1 };
            StockTransfer_Lines.Add(line);
            return line;
        }

        public TordeniaStockTransferBOMBOBatchNumbersRow GetNewAddedBatchNumber(TordeniaStockTransferBOMBOLinesRow line)
        {
            var row = new TordeniaStockTransferBOMBOBatchNumbersRow { BaseLineNumber = line.LineNum };
            BatchNumbers.Add(row);
            return row;
        }

        public TordeniaStockTransferBOMBOSerialNumbersRow GetNewAddedSerialNumber(TordeniaStockTransferBOMBOLinesRow line)
        {
            var row = new TordeniaStockTransferBOMBOSerialNumbersRow { BaseLineNumber = line.LineNum };
            SerialNumbers.Add(row);
            return row;
        }
    }

    public class TordeniaStockTransferBOMBOHeadRow
    {
        public string FromWarehouse { get; set; }

        public string ToWarehouse { get; set; }
    }

    public class TordeniaStockTransferBOMBOLinesRow
    {
        public long LineNum { get; set; }

        public string BaseType { get; set; }

        public long BaseEntry { get; set; }

        public long BaseLine { get; set; }

        public string ItemCode { get; set; }

        public string ItemDescription { get; set; }

        public double Quantity { get; set; }

        public string WarehouseCode { get; set; }

        public string FromWarehouseCode { get; set; }

        public double UnitPrice { get; set; }

        public double Rate { get; set; }

        public string TordeniaBaseType { get; set; }

        public long? TordeniaBaseEntry { get; set; }

        public long? TordeniaBaseLine { get; set; }

        public double U_TORDENIA_QTY2 { get; set; }

        public string U_TORDENIA_UOM2 { get; set; }

        public long U_TORDENIA_PRDR { get; set; }

        public long U_TORDENIA_PRDB { get; set; }

        public string U_TORDENIA_BATY { get; set; }

        public long U_TORDENIA_BAEN { get; set; }

        public long U_TORDENIA_BALI { get; set; }

        public string U_TORDENIA_RSNC { get; set; }

        public string U_TORDENIA_UFTX { get; set; }

        public string U_TORDENIA_RLCO { get; set; }

        public string U_TORDENIA_ISLC { get; set; }

        public string U_TORDENIA_QUAN { get; set; }

        public string U_TORDENIA_PQY2 { get; set; }

        public string U_TORDENIA_BBDT { get; set; }

        public string U_TORDENIA_QYSC { get; set; }

        public string U_TORDENIA_SQSC { get; set; }

        public string U_TORDENIA_BATC { get; set; }

        public string U_TORDENIA_BAT2 { get; set; }

        public string U_TORDENIA_LUID { get; set; }

        public string U_TORDENIA_SLUI { get; set; }

        public string U_TORDENIA_MLUI { get; set; }

        public string U_TORDENIA_SSCC { get; set; }

        public string U_TORDENIA_LOCO { get; set; }

        public string U_TORDENIA_SLOC { get; set; }
    }

    public class TordeniaStockTransferBOMBOBatchNumbersRow
    {
        public long BaseLineNumber { get; set; }

        public string BatchNumber { get; set; }

        /// <summary>The date as the XML form writes it.</summary>
        public string ExpiryDate { get; set; }

        public double Quantity { get; set; }
    }

    public class TordeniaStockTransferBOMBOSerialNumbersRow
    {
        public long BaseLineNumber { get; set; }

        public string InternalSerialNumber { get; set; }

        public long SystemSerialNumber { get; set; }
    }
}
