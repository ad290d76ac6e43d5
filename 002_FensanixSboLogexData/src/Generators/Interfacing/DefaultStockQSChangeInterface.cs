using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.DataObjects;
using Fensanix.Foundation.Data.Sbo.Interfacing;
using Fensanix.Sbo.Logex.Data.Extensions.Interfacing;
using Fensanix.Sbo.Logex.Data.Providers;

namespace Fensanix.Sbo.Logex.Data.Generators.Interfacing
{
    /// <summary>
    /// Imports quality status changes: each record is "inventory key;new quality status code[;quantity]"; without a
    /// quantity the whole inventory record changes.
    /// </summary>
    public class DefaultStockQSChangeInterface : ITordeniaStockQSChangeInterface
    {
        /// <summary>
        /// Hands every file of the handler's input folder to the handler.
        /// </summary>
        public void ImportStockQSChange(IInterfaceImportHandler handler)
        {
            var folders = (TordeniaMoveProviderBase.ImportStockQSChangeHandler)handler;
            folders.SetDefaultPaths();
            foreach (string file in InterfaceFile.GetFiles(folders.InputPath))
            {
                handler.Process(file, handler.Data);
            }
        }

        /// <summary>
        /// Returns the DocEntry of the first move made, or 0 when none.
        /// </summary>
        public int ImportStockQSChangeFile(IInterfaceImportHandler handler, string filePath, object data, TordeniaDbConnection connection)
        {
            var provider = new TordeniaMoveProvider(connection);
            var moves = new List<DocumentRef>();
            foreach (var status in InterfaceFile.ReadRecords(filePath).GroupBy(r => r[1]))
            {
                var inventory = new TordeniaDictionary<int, KeyValuePair<double?, double?>>();
                foreach (string[] record in status)
                {
                    double? quantity = record.Length > 2 && record[2].Length > 0 ? double.Parse(record[2], CultureInfo.InvariantCulture) : (double?)null;
                    inventory[int.Parse(record[0], CultureInfo.InvariantCulture)] = new KeyValuePair<double?, double?>(quantity, null);
                }
                moves.AddRange(provider.ChangeQualityStatus(inventory, status.Key, null));
            }
            return moves.Select(m => m.DocEntry).FirstOrDefault();
        }
    }
}
