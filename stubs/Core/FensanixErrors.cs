// Stand-in for the maker's framework (Fensanix.Foundation): builds and logs the numbered errors.
// Internal and shown to the data layer only, so the API layer, which imports both namespaces, sees only the data layer's FensanixErrors.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Fensanix.Foundation.Diagnostics;

[assembly: InternalsVisibleTo("Fensanix.Sbo.Logex.Data")]

namespace Fensanix.Foundation
{
    internal static class FensanixErrors
    {
        public static FensanixError CreateError(ILog log, int code, string format, params object[] args)
        {
            return CreateError(log, code, format, null, args);
        }

        public static FensanixError CreateError(ILog log, int code, string format, ICollection<FensanixError> innerErrors, params object[] args)
        {
            string message = string.Format(format, args ?? new object[0]);
            FensanixError error = new FensanixError(code, message, innerErrors);
            if (log != null)
            {
                log.Error(error);
                if (innerErrors != null)
                {
                    foreach (FensanixError inner in innerErrors)
                    {
                        log.Error(inner);
                    }
                }
            }
            return error;
        }
    }
}
