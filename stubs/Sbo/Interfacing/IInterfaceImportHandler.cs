// Stand-in for the maker's framework (Fensanix.Foundation): the handler an import interface gives each file it reads.
namespace Fensanix.Foundation.Data.Sbo.Interfacing
{
    public interface IInterfaceImportHandler
    {
        /// <summary>What the interface read from the file.</summary>
        object Data { get; set; }

        void Process(string filePath, object data);
    }
}
