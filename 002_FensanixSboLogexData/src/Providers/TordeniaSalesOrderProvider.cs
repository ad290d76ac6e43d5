using System;

using Fensanix.Foundation.Data.Sbo;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Shared.DataObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the sales orders of the ERP; closing one releases the add-on's lockings and proposals for it.
    /// </summary>
    public class TordeniaSalesOrderProvider : TordeniaErpDocumentProvider<TordeniaSalesOrder, TordeniaSalesOrderLine>
    {
        public TordeniaSalesOrderProvider(TordeniaDbConnection conn)
            : base(conn)
        {
        }

        /// <summary>
        /// Adds the sales order to the ERP and returns its DocEntry.
        /// </summary>
        public int ImportSalesOrderData(AddSalesOrderParams salesOrderData)
        {
            using (TordeniaSalesOrder salesOrder = GetNewBO())
            {
                salesOrder.CardCode = salesOrderData.CardCode;
                salesOrder.DocDueDate = salesOrderData.DocDueDate;
                if (salesOrderData.Lines != null)
                {
                    foreach (SalesOrderLine orderLine in salesOrderData.Lines)
                    {
                        TordeniaSalesOrderLine line = GetNewAddedLine(salesOrder);
                        line.ItemCode = orderLine.ItemCode;
                        line.Quantity = orderLine.Quantity;
                        line.OpenQuantity = orderLine.Quantity;
                        line.WarehouseCode = orderLine.WhsCode;
                    }
                }

                return Convert.ToInt32(AddBO(salesOrder));
            }
        }
    }
}
