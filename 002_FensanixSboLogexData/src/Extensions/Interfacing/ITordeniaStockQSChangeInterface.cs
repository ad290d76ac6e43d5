namespace Fensanix.Sbo.Logex.Data.Extensions.Interfacing
{
    using Foundation.Data.Sbo;
    using Foundation.Data.Sbo.Interfacing;

    /// <summary>
    /// Imports quality status changes of stock from an external system.
    /// </summary>
    public interface ITordeniaStockQSChangeInterface
    {
        void ImportStockQSChange(IInterfaceImportHandler handler);

        int ImportStockQSChangeFile(IInterfaceImportHandler handler, string filePath, object data, TordeniaDbConnection connection);
    }
}
