// Stand-in for the maker's framework (Fensanix.Foundation): an error with its code and text.
using System.Collections.Generic;

namespace Fensanix.Foundation
{
    public class FensanixError
    {
        public FensanixError(int code, string message, ICollection<FensanixError> innerErrors)
        {
            Code = code;
            Message = message;
            InnerErrors = innerErrors;
        }

        public int Code { get; }

        public string Message { get; }

        /// <summary>The errors that caused this one, or null.</summary>
        public ICollection<FensanixError> InnerErrors { get; }

        public override string ToString()
        {
            return Code + ": " + Message;
        }
    }
}
