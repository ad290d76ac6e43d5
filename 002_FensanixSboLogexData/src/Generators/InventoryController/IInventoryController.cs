namespace Fensanix.Sbo.Logex.Data.Generators.InventoryController
{
    using Foundation.Data.Sbo;

    /// <summary>
    /// The inventory controller an extension names.
    /// </summary>
    public interface IInventoryController
    {
        TordeniaDbConnection Connection { get; set; }
    }
}
