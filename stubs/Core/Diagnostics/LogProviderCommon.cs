// Stand-in for the maker's framework (Fensanix.Foundation): the logger factory of the shared libraries.
using System;

namespace Fensanix.Foundation.Diagnostics
{
    public static class LogProviderCommon
    {
        public static ILog GetLogger(Type type)
        {
            return LogProvider.GetLogger(type);
        }
    }
}
