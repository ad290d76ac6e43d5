using System;
using System.Collections.Generic;
using Fensanix.Sbo.Logex.Shared.Enums;

namespace Fensanix.Sbo.Logex.Shared.DataObjects
{
    /// <summary>
    /// A sales order to add for the customer CardCode.
    /// </summary>
    public class AddSalesOrderParams
    {
        public string CardCode { get; set; }

        public DateTime DocDueDate { get; set; }

        public List<SalesOrderLine> Lines { get; set; }
    }

    public class SalesOrderLine
    {
        public string ItemCode { get; set; }

        public double Quantity { get; set; }

        public string WhsCode { get; set; }
    }

    public class AddSalesOrderResult
    {
        public int DocEntry { get; set; }
    }

    /// <summary>
    /// Adds a stock locking for a sales order or sales (reserve) invoice, or, with LockInternalKey,
    /// sets the quantity of that locking (0 removes it).
    /// </summary>
    public class AddOrUpdateInventoryLockingParams
    {
        public double Qty { get; set; }

        public int? LockInternalKey { get; set; }

        public InventoryLockingLevel LockLevel { get; set; }

        public int? SalesOrderDocEntry { get; set; }

        public int? SalesInvoiceDocEntry { get; set; }

        public string CardCodeParameter { get; set; }

        public string ItemCode { get; set; }

        public int? Luid { get; set; }

        public string LocationCode { get; set; }

        public string QualityStatusCode { get; set; }

        public string TordeniaWhsCode { get; set; }

        public int? ItriKey { get; set; }

        public string BaseType { get; set; }
    }

    /// <summary>
    /// Error is null when the locking was saved, otherwise the reason it was refused.
    /// </summary>
    public class AddOrUpdateInventoryLockingResult
    {
        public string Error { get; set; }
    }
}
