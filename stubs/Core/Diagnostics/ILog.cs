// Stand-in for the maker's framework (Fensanix.Foundation): the logger interface the code writes to.
using System;

namespace Fensanix.Foundation.Diagnostics
{
    public interface ILog
    {
        bool IsDebugEnabled { get; }

        void Debug(object message);
        void DebugFormat(string format, params object[] args);
        void InfoFormat(string format, params object[] args);
        void WarnFormat(string format, params object[] args);
        void Error(object message);
        void Error(object message, Exception exception);
        void ErrorFormat(string format, params object[] args);
    }
}
