// Stand-in for the maker's framework (Fensanix.Foundation): the base of the add-on's extension type codes.
namespace Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions
{
    /// <summary>The add-on's class lists its codes; the framework adds none that the add-on uses.</summary>
    public class TordeniaExtensionTypeCodes
    {
    }
}
