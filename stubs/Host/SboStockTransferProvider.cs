// Stand-in for the ERP's DI API posting of a stock transfer (or transfer request): writes the document's rows into the ERP tables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions;
using Fensanix.Foundation.Data.Sbo.BusinessObjects.XmlSerializing;
using Fensanix.Foundation.Data.Sbo.Providers.Base;
using Fensanix.Foundation.Diagnostics;

namespace Fensanix.Foundation.Data.Sbo.Providers
{
    /// <summary>
    /// A stock transfer (67) goes to OWTR/WTR1, a transfer request (1250000001) to OWTQ/WTQ1. A line
    /// without warehouses takes the head's. Row fields are written to the columns of the same name
    /// (the ERP's names where they differ); columns the tables lack are left out.
    /// </summary>
    public class SboStockTransferProvider : ITordeniaStockTransferProvider
    {
        private static readonly ILog s_log = LogProviderCommon.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static readonly Dictionary<string, string> s_columnNames = new Dictionary<string, string>
        {
            { "FromWarehouse", "Filler" },
            { "ToWarehouse", "ToWhsCode" },
            { "WarehouseCode", "WhsCode" },
            { "FromWarehouseCode", "FromWhsCod" },
            { "ItemDescription", "Dscription" },
        };

        public TordeniaDbConnection Connection { get; set; }

        public string AddBOXml(TordeniaStockTransferBOMBOHeadRow head, List<TordeniaStockTransferBOMBOLinesRow> lines, string objectType, Func<string> serialize)
        {
            string headTable;
            string lineTable;
            switch (objectType)
            {
                case "67":
                    headTable = "OWTR";
                    lineTable = "WTR1";
                    break;
                case "1250000001":
                    headTable = "OWTQ";
                    lineTable = "WTQ1";
                    break;
                default:
                    throw new FensanixException(FensanixErrors.ObjectTypeNotPosted(s_log, objectType));
            }
            if (s_log.IsDebugEnabled)
            {
                s_log.DebugFormat("Posting {0}: {1}", objectType, serialize());
            }
            int docEntry = SboBusinessObjectPersister.NextValue(Connection, headTable, "DocEntry");
            Dictionary<string, object> headRow = ToRow(head);
            headRow["DocEntry"] = docEntry;
            headRow["DocNum"] = SboBusinessObjectPersister.NextValue(Connection, headTable, "DocNum");
            headRow["ObjType"] = objectType;
            headRow["DocDate"] = DateTime.Today;
            headRow["DocStatus"] = "O";
            headRow["UserSign"] = Connection.InternalKeySboUser;
            SboBusinessObjectPersister.InsertRow(Connection, headTable, headRow);
            foreach (TordeniaStockTransferBOMBOLinesRow line in lines)
            {
                Dictionary<string, object> lineRow = ToRow(line);
                lineRow["DocEntry"] = docEntry;
                lineRow["ObjType"] = objectType;
                lineRow["FromWhsCod"] = line.FromWarehouseCode ?? head.FromWarehouse;
                lineRow["WhsCode"] = line.WarehouseCode ?? head.ToWarehouse;
                SboBusinessObjectPersister.InsertRow(Connection, lineTable, lineRow);
            }
            // The ERP hands each document it adds to its transaction notification.
            SboTransactionNotification.Run(Connection, objectType, SboTransactionType.Add, "DocEntry", docEntry);
            return docEntry.ToString(CultureInfo.InvariantCulture);
        }

        private static Dictionary<string, object> ToRow(object row)
        {
            var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (PropertyInfo property in row.GetType().GetProperties())
            {
                string column;
                values[s_columnNames.TryGetValue(property.Name, out column) ? column : property.Name] = property.GetValue(row);
            }
            return values;
        }
    }
}
