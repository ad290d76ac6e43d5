// Stand-in for the maker's framework (Fensanix.Foundation): the errors of the business-object persistence.
using System.Runtime.CompilerServices;
using Fensanix.Foundation.Diagnostics;

[assembly: InternalsVisibleTo("Fensanix.Sbo.Logex.Data")]

namespace Fensanix.Foundation.Data.Sbo
{
    /// <summary>Internal, so that callers which also import the add-on's error list see no second FensanixErrors.</summary>
    internal static class FensanixErrors
    {
        private static FensanixError Create(ILog log, int code, string format, params object[] args)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, code, format, args);
        }

        public static FensanixError MoreThanOneBusinessObjectFound(ILog log, string boType, int count)
        {
            return Create(log, 1100001, "{1} business objects of type '{0}' were found where at most one was expected.", boType, count);
        }

        public static FensanixError NoTableDefinition(ILog log, string boType)
        {
            return Create(log, 1100002, "The business object type '{0}' has no table definition.", boType);
        }

        public static FensanixError BusinessObjectNotFound(ILog log, string boType, object key)
        {
            return Create(log, 1100003, "The business object of type '{0}' with key '{1}' was not found.", boType, key);
        }

        public static FensanixError BusinessObjectNotValid(ILog log, string boType, object key, System.Collections.Generic.ICollection<FensanixError> errors)
        {
            return Fensanix.Foundation.FensanixErrors.CreateError(log, 1100004, "The business object of type '{0}' with key '{1}' is not valid: {2}", errors, boType, key, string.Join(" ", System.Linq.Enumerable.Select(errors, e => e.Message)));
        }

        public static FensanixError DocumentIsClosed(ILog log, string boType, object key)
        {
            return Create(log, 1100005, "The document of type '{0}' with key '{1}' is closed.", boType, key);
        }

        public static FensanixError DocumentLineIsClosed(ILog log, string lineType, int? docEntry, int? lineNum)
        {
            return Create(log, 1100006, "The line '{2}' of the document of type '{0}' with key '{1}' is closed.", lineType, docEntry, lineNum);
        }

        public static FensanixError CodeNotFilledIn(ILog log, string boType)
        {
            return Create(log, 1100008, "The code of the business object of type '{0}' is not filled in.", boType);
        }

        public static FensanixError CodeAlreadyExists(ILog log, string boType, string code)
        {
            return Create(log, 1100009, "A business object of type '{0}' with code '{1}' already exists.", boType, code);
        }

        public static FensanixError UnknownColumnValue(ILog log, string enumType, string column)
        {
            return Create(log, 1100011, "The column value '{1}' is not known for '{0}'.", enumType, column);
        }

        public static FensanixError TransactionNotificationError(ILog log, string objectType, object key, int error, string message)
        {
            return Create(log, 1100012, "The transaction notification refused the object of type '{0}' with key '{1}': {2} {3}", objectType, key, error, message);
        }

        public static FensanixError ObjectTypeNotPosted(ILog log, string objectType)
        {
            return Create(log, 1100013, "Documents of object type '{0}' can not be posted in the ERP.", objectType);
        }

        public static FensanixError LicenseServerRefused(ILog log, string operation)
        {
            return Create(log, 1100010, "The licence server refused '{0}': no licence server is available to this installation.", operation);
        }
    }
}
