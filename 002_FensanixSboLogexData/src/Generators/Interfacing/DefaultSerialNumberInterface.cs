using Fensanix.Foundation.Collections;
using Fensanix.Foundation.Data.Sbo;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;
using Fensanix.Foundation.Data.Sbo.Providers;
using Fensanix.Sbo.Logex.Data.BusinessObjects;
using Fensanix.Sbo.Logex.Data.Extensions.Interfacing;
using Fensanix.Sbo.Logex.Data.Providers;

namespace Fensanix.Sbo.Logex.Data.Generators.Interfacing
{
    /// <summary>
    /// Imports the serial numbers of a document line: each record is "item code;serial number". The file extension
    /// is the parameter SNI-EXT (default txt).
    /// </summary>
    public class DefaultSerialNumberInterface : ITordeniaSerialNumberInterface
    {
        public bool CanImportSerialNumbers(TordeniaDictionary<string, TordeniaParameterValue> parameters, string objType, TordeniaDbConnection connection)
        {
            return !string.IsNullOrEmpty(objType);
        }

        public string GetImportFileExtension(TordeniaDictionary<string, TordeniaParameterValue> parameters, string objType, TordeniaDbConnection connection)
        {
            return TordeniaParameterValueProvider.GetParameterValue(parameters, "SNI-EXT", "txt");
        }

        /// <summary>
        /// Each serial number (created when it is new) is linked to the document line; false when the file holds none.
        /// </summary>
        public bool ImportSerialNumbers(TordeniaDictionary<string, TordeniaParameterValue> parameters, string filePath, string objType, int docEntry, int? lineNumber, TordeniaDbConnection connection)
        {
            var serialNumberProvider = new TordeniaSerialNumberProvider(connection);
            var linkProvider = new TordeniaSerialNumberLinkToDocumentProvider(connection);
            int linked = 0;
            using (var transaction = TordeniaDbConnection.GetNewTransactionScope())
            {
                foreach (string[] record in InterfaceFile.ReadRecords(filePath))
                {
                    using (TordeniaSerialNumberLinkToDocument link = linkProvider.GetNewBO())
                    {
                        link.SerialKey = serialNumberProvider.GetCreateSerialNumberKey(record[0], record[1], null, null, null);
                        link.BaseType = objType;
                        link.BaseEntry = docEntry;
                        link.BaseLine = lineNumber;
                        linkProvider.AddBO(link);
                        linked++;
                    }
                }
                transaction.Complete();
            }
            return linked > 0;
        }
    }
}
