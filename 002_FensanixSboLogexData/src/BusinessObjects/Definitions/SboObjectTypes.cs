/*
 * Exposes the foundation object type values in this namespace, adding none.
 */
namespace Fensanix.Sbo.Logex.Data.BusinessObjects.Definitions
{
    using Foundation.Data.Sbo.BusinessObjects.Definitions;

    public class SboObjectTypes : SboObjectTypeValues
    { }
}
