using System;
using System.Reflection;

using Fensanix.Foundation;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.Utilities;
using Fensanix.Foundation.Diagnostics;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Shared.DataObjects;

namespace Fensanix.Sbo.Logex.Data.Providers
{
    /// <summary>
    /// Provider for the sales orders of the ERP; closing one releases the add-on's lockings and proposals for it.
    /// </summary>
    public class TordeniaSalesOrderProvider : TordeniaErpDocumentProvider<TordeniaSalesOrder, TordeniaSalesOrderLine>
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public TordeniaSalesOrderProvider(TordeniaDbConnection conn)
            : base(conn)
        {
        }

        /// <summary>
        /// Adds the sales order to the ERP and returns its DocEntry. As the ERP does, an order of an unknown
        /// customer or item, or without lines, is refused.
        /// </summary>
        public int ImportSalesOrderData(AddSalesOrderParams salesOrderData)
        {
            if (!TordeniaInternalBusinessObjectHelper.DoesBOExists(s_log, Connection, "OCRD", "CardCode", salesOrderData.CardCode))
            {
                throw new FensanixException(FensanixErrors.BusinessPartnerNotFoundWithCode(s_log, salesOrderData.CardCode));
            }
            if (salesOrderData.Lines == null || salesOrderData.Lines.Count == 0)
            {
                throw new FensanixException(Foundation.Data.Sbo.FensanixErrors.BusinessObjectNotFound(s_log, typeof(TordeniaSalesOrderLine).Name, salesOrderData.CardCode));
            }

            using (TordeniaSalesOrder salesOrder = GetNewBO())
            {
                salesOrder.CardCode = salesOrderData.CardCode;
                salesOrder.DocDueDate = salesOrderData.DocDueDate;
                foreach (SalesOrderLine orderLine in salesOrderData.Lines)
                {
                    if (!TordeniaInternalBusinessObjectHelper.DoesBOExists(s_log, Connection, "OITM", "ItemCode", orderLine.ItemCode))
                    {
                        throw new FensanixException(FensanixErrors.ItemNotFoundWithCode(s_log, orderLine.ItemCode));
                    }
                    TordeniaSalesOrderLine line = GetNewAddedLine(salesOrder);
                    line.ItemCode = orderLine.ItemCode;
                    line.Quantity = orderLine.Quantity;
                    line.OpenQuantity = orderLine.Quantity;
                    line.WarehouseCode = orderLine.WhsCode;
                }

                return Convert.ToInt32(AddBO(salesOrder));
            }
        }
    }
}
