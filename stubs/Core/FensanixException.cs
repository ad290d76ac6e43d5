// Stand-in for the maker's framework (Fensanix.Foundation): the exception that carries a FensanixError.
using System;

namespace Fensanix.Foundation
{
    public class FensanixException : Exception
    {
        public FensanixException(string message) : base(message)
        {
        }

        public FensanixException(FensanixError error) : base(error.Message)
        {
            Error = error;
        }

        public FensanixError Error { get; }
    }
}
