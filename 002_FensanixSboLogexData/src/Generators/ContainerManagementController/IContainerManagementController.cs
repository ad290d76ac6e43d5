namespace Fensanix.Sbo.Logex.Data.Generators.ContainerManagementController
{
    using Foundation.Data.Sbo;

    /// <summary>
    /// The container management controller an extension names.
    /// </summary>
    public interface IContainerManagementController
    {
        TordeniaDbConnection Connection { get; set; }
    }
}
