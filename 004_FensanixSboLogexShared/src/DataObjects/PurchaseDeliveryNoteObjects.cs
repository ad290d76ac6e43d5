using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Fensanix.Sbo.Logex.Shared.Enums;

namespace Fensanix.Sbo.Logex.Shared.DataObjects
{
    /// <summary>
    /// Books the delivery of the supplier CardCode for the received logistic units on
    /// StorageLocationCode, with the quality values measured per item code.
    /// </summary>
    public class AddPurchaseDeliveryNoteListOfLogisticUnitsParams
    {
        public string CardCode { get; set; }

        public FolioNumbering FolioNumbering { get; set; }

        public string StorageLocationCode { get; set; }

        public List<LogisticUnitGoodsReceipt> LogisticUnits { get; set; }

        public string SupplierRef { get; set; }

        public int? ContainerDocEntry { get; set; }

        public Dictionary<string, Collection<QualityValueInfo>> ListOfQualityValueInfos { get; set; }

        public bool ReserveInvoicesAreAllowed { get; set; }
    }

    /// <summary>
    /// A received logistic unit; without an SSCC a new logistic unit is made.
    /// </summary>
    public class LogisticUnitGoodsReceipt
    {
        public string SSCC { get; set; }

        public List<LogisticUnitGoodsReceiptLine> Lines { get; set; }
    }

    /// <summary>
    /// Received stock of a purchase order line (BaseEntry, BaseLine) on a logistic unit.
    /// </summary>
    public class LogisticUnitGoodsReceiptLine
    {
        public int BaseEntry { get; set; }

        public int BaseLine { get; set; }

        public string ItemCode { get; set; }

        public double Quantity { get; set; }

        public string BatchNumber { get; set; }

        public DateTime? BestBeforeDate { get; set; }
    }

    /// <summary>
    /// A measured quality value: the quality parameter's code and the value.
    /// </summary>
    public class QualityValueInfo
    {
        public string Code { get; set; }

        public string Value { get; set; }
    }

    public class AddPurchaseDeliveryNoteListOfLogisticUnitsResult
    {
        public Collection<DocumentRefObject> CreatedDeliveries { get; set; }

        public Collection<int> ListOfLUIDs { get; set; }
    }
}
