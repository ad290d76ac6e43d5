namespace Fensanix.Sbo.Logex.Data.BusinessObjects.XmlSerializing
{
    using System.Xml.Serialization;
    using Foundation.Data.Sbo.BusinessObjects.XmlSerializing;

    /// <sumary>
    /// Production Issue Document - for SAP Business One XML import/export
    /// </sumary>
    [XmlRoot("BOM", ElementName = "BOM")]
    public class TordeniaXmlProductionIssue :
        TordeniaBOMDocument<TordeniaXmlProductionIssue, TordeniaBOMBODocumentRow, TordeniaBOMBODocumentLinesRow>
    {
        /// <summary>
        /// BO.AdmInfo.Object holds the Business One object type of the document, and Version the
        /// import format. Object 60 marks this XML as a production issue, and a wrong value imports
        /// the rows as another document type.
        /// </summary>
        public TordeniaXmlProductionIssue()
        {
            // Each wrapper sets its own object type in the constructor, so a freshly created
            // instance serializes with the right code and the caller does not have to set it.
            BO.AdmInfo.Object = 60;
            BO.AdmInfo.Version = 2;
        }
    }

    /// <sumary>
    /// Production Receipt Document - for SAP Business One XML import/export
    /// </sumary>
    [XmlRoot("BOM", ElementName = "BOM")]
    public class TordeniaXmlProductionReceipt :
        TordeniaBOMDocument<TordeniaXmlProductionReceipt, TordeniaBOMBODocumentRow, TordeniaBOMBODocumentLinesRow>
    {
        public TordeniaXmlProductionReceipt()
        {
            // Object 59 marks a production receipt. It is the partner of the issue above (60), so
            // the two must not be swapped.
            BO.AdmInfo.Object = 59;
            BO.AdmInfo.Version = 2;
        }
    }

    /// <sumary>
    /// Purchase Credit Note - for SAP Business One XML import/export
    /// </sumary>
    [XmlRoot("BOM", ElementName = "BOM")]
    public class TordeniaXmlPurchaseCreditNote :
        TordeniaBOMDocument<TordeniaXmlPurchaseCreditNote, TordeniaBOMBODocumentRow, TordeniaBOMBODocumentLinesRow>
    {
        public TordeniaXmlPurchaseCreditNote()
        {
            // Object 19 is a purchase credit note.
            BO.AdmInfo.Object = 19;
            BO.AdmInfo.Version = 2;
        }
    }

    /// <sumary>
    /// Purchase Delivery Note Document - for SAP Business One XML import/export
    /// </sumary>
    [XmlRoot("BOM", ElementName = "BOM")]
    public class TordeniaXmlPurchaseDeliveryNote :
        TordeniaBOMDocument<TordeniaXmlPurchaseDeliveryNote, TordeniaBOMBODocumentRow, TordeniaBOMBODocumentLinesRow>
    {
        public TordeniaXmlPurchaseDeliveryNote()
        {
            // Object 20 is a purchase delivery note.
            BO.AdmInfo.Object = 20;
            BO.AdmInfo.Version = 2;
        }
    }

    /// <sumary>
    /// Purchase Invoice Document - for SAP Business One XML import/export
    /// </sumary>
    [XmlRoot("BOM", ElementName = "BOM")]
    public class TordeniaXmlPurchaseInvoice :
        TordeniaBOMDocument<TordeniaXmlPurchaseInvoice, TordeniaBOMBODocumentRow, TordeniaBOMBODocumentLinesRow>
    {
        public TordeniaXmlPurchaseInvoice()
        {
            // Object 18 is a purchase invoice.
            BO.AdmInfo.Object = 18;
            BO.AdmInfo.Version = 2;
        }
    }

    /// <sumary>
    /// Purchase Order Document - for SAP Business One XML import/export
    /// </sumary>
    [XmlRoot("BOM", ElementName = "BOM")]
    public class TordeniaXmlPurchaseOrder :
        TordeniaBOMDocument<TordeniaXmlPurchaseOrder, TordeniaBOMBODocumentRow, TordeniaBOMBODocumentLinesRow>
    {
        public TordeniaXmlPurchaseOrder()
        {
            // Object 22 is a purchase order.
            BO.AdmInfo.Object = 22;
            BO.AdmInfo.Version = 2;
        }
    }

    /// <sumary>
    /// Purchase Return Document - for SAP Business One XML import/export
    /// </sumary>
    [XmlRoot("BOM", ElementName = "BOM")]
    public class TordeniaXmlPurchaseReturn :
        TordeniaBOMDocument<TordeniaXmlPurchaseReturn, TordeniaBOMBODocumentRow, TordeniaBOMBODocumentLinesRow>
    {
        public TordeniaXmlPurchaseReturn()
        {
            // Object 21 is a purchase return.
            BO.AdmInfo.Object = 21;
            BO.AdmInfo.Version = 2;
        }
    }

    /// <sumary>
    /// Sales Credit Note - for SAP Business One XML import/export
    /// </sumary>
    [XmlRoot("BOM", ElementName = "BOM")]
    public class TordeniaXmlSalesCreditNote :
        TordeniaBOMDocument<TordeniaXmlSalesCreditNote, TordeniaBOMBODocumentRow, TordeniaBOMBODocumentLinesRow>
    {
        public TordeniaXmlSalesCreditNote()
        {
            // Object 14 is a sales credit note.
            BO.AdmInfo.Object = 14;
            BO.AdmInfo.Version = 2;
        }
    }

    /// <sumary>
    /// Sales Delivery Note Document - for SAP Business One XML import/export
    /// </sumary>
    [XmlRoot("BOM", ElementName = "BOM")]
    public class TordeniaXmlSalesDeliveryNote :
        TordeniaBOMDocument<TordeniaXmlSalesDeliveryNote, TordeniaBOMBODocumentRow, TordeniaBOMBODocumentLinesRow>
    {
        public TordeniaXmlSalesDeliveryNote()
        {
            // Object 15 is a sales delivery note.
            BO.AdmInfo.Object = 15;
            BO.AdmInfo.Version = 2;
        }
    }

    /// <sumary>
    /// Sales Invoice Document - for SAP Business One XML import/export
    /// </sumary>
    [XmlRoot("BOM", ElementName = "BOM")]
    public class TordeniaXmlSalesInvoice :
        TordeniaBOMDocument<TordeniaXmlSalesInvoice, TordeniaBOMBODocumentRow, TordeniaBOMBODocumentLinesRow>
    {
        public TordeniaXmlSalesInvoice()
        {
            // Object 13 is a sales invoice.
            BO.AdmInfo.Object = 13;
            BO.AdmInfo.Version = 2;
        }
    }

    /// <sumary>
    /// Sales Order Document - for SAP Business One XML import/export
    /// </sumary>
    [XmlRoot("BOM", ElementName = "BOM")]
    public class TordeniaXmlSalesOrder :
        TordeniaBOMDocument<TordeniaXmlSalesOrder, TordeniaBOMBODocumentRow, TordeniaBOMBODocumentLinesRow>
    {
        public TordeniaXmlSalesOrder()
        {
            // Object 17 is a sales order.
            BO.AdmInfo.Object = 17;
            BO.AdmInfo.Version = 2;
        }
    }

    /// <sumary>
    /// Sales Return Document - for SAP Business One XML import/export
    /// </sumary>
    [XmlRoot("BOM", ElementName = "BOM")]
    public class TordeniaXmlSalesReturn :
        TordeniaBOMDocument<TordeniaXmlSalesReturn, TordeniaBOMBODocumentRow, TordeniaBOMBODocumentLinesRow>
    {
        public TordeniaXmlSalesReturn()
        {
            // Object 16 is a sales return.
            BO.AdmInfo.Object = 16;
            BO.AdmInfo.Version = 2;
        }
    }

    /// <sumary>
    /// Stock Transfer Document - for SAP Business One XML import/export
    /// </sumary>
    [XmlRoot("BOM", ElementName = "BOM")]
    public class TordeniaXmlStockTransfer :
        TordeniaStockTransferBOM<TordeniaXmlStockTransfer>
    {
        /// <summary>
        /// The stock transfer wrappers derive from TordeniaStockTransferBOM rather than TordeniaBOMDocument,
        /// because their rows have a different shape from the sales and purchase documents.
        /// </summary>
        public TordeniaXmlStockTransfer()
        {
            // Object 67 is a stock transfer.
            BO.AdmInfo.Object = 67;
            BO.AdmInfo.Version = 2;
        }
    }

    /// <sumary>
    /// Stock Transfer Request - for SAP Business One XML import/export
    /// </sumary>
    [XmlRoot("BOM", ElementName = "BOM")]
    public class TordeniaXmlStockTransferRequest :
        TordeniaStockTransferBOM<TordeniaXmlStockTransferRequest>
    {
        public TordeniaXmlStockTransferRequest()
        {
            // The request type code is far larger than the classic codes, so anything that stores
            // it must accept the full int range.
            BO.AdmInfo.Object = 1250000001;
            BO.AdmInfo.Version = 2;
        }
    }
}
