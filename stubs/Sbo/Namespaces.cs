// Stand-in for the maker's framework (Fensanix.Foundation): namespaces the add-on imports without calling anything in them.
namespace Fensanix.Foundation.Data.Sbo.Jobs
{
    internal static class NamespaceImported
    {
    }
}

namespace Fensanix.Foundation.Data.Sbo.Collections
{
    internal static class NamespaceImported
    {
    }
}

namespace Fensanix.Foundation.Data.Sbo.ReportParameters
{
    internal static class NamespaceImported
    {
    }
}

namespace Fensanix.Foundation.Data.Sbo.Common
{
    internal static class NamespaceImported
    {
    }
}
