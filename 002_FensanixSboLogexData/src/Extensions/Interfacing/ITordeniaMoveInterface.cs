namespace Fensanix.Sbo.Logex.Data.Extensions.Interfacing
{
    using System.Collections.ObjectModel;
    using Foundation.Data.Sbo;
    using Foundation.Data.Sbo.DataObjects;

    /// <summary>
    /// Imports moves from the files an external system leaves in a folder.
    /// </summary>
    public interface ITordeniaMoveInterface
    {
        string[] GetFiles(string inputPath);

        Collection<DocumentRef> ImportMove(string filePath, TordeniaDbConnection connection);
    }
}
