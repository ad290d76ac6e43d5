namespace Fensanix.Sbo.Logex.Data.Generators.MoveController
{
    using Foundation.Data.Sbo;

    /// <summary>
    /// The move controller an extension names.
    /// </summary>
    public interface IMoveController
    {
        TordeniaDbConnection Connection { get; set; }
    }
}
