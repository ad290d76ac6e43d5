/*
 * Lets an extension import serial numbers from a file. Every member gets the same parameter
 * dictionary, object type and connection, so an implementation can decide from them whether it
 * handles the object type and which file extension it expects; the import takes the file path, the
 * document entry and an optional line number.
 */
namespace Fensanix.Sbo.Logex.Data.Extensions.Interfacing
{
    using Foundation.Collections;
    using Foundation.Data.Sbo;
    using Foundation.Data.Sbo.BusinessObjects;

    /// <summary>
    /// Imports the serial numbers of a document line from a file.
    /// </summary>
    public interface ITordeniaSerialNumberInterface
    {
        bool CanImportSerialNumbers(TordeniaDictionary<string, TordeniaParameterValue> parameters, string objType, TordeniaDbConnection connection);

        bool ImportSerialNumbers(TordeniaDictionary<string, TordeniaParameterValue> parameters, string filePath, string objType, int docEntry, int? lineNumber, TordeniaDbConnection connection);

        string GetImportFileExtension(TordeniaDictionary<string, TordeniaParameterValue> parameters, string objType, TordeniaDbConnection connection);
    }
}
