// Stand-in for the maker's framework (Fensanix.Foundation): loggers handed on to log4net.
using System;

namespace Fensanix.Foundation.Diagnostics
{
    public static class LogProvider
    {
        public static ILog GetLogger(Type type)
        {
            return new Log4NetLog(log4net.LogManager.GetLogger(type));
        }

        private sealed class Log4NetLog : ILog
        {
            private readonly log4net.ILog m_log;

            public Log4NetLog(log4net.ILog log)
            {
                m_log = log;
            }

            public bool IsDebugEnabled => m_log.IsDebugEnabled;

            public void Debug(object message) => m_log.Debug(message);
            public void DebugFormat(string format, params object[] args) => m_log.DebugFormat(format, args);
            public void InfoFormat(string format, params object[] args) => m_log.InfoFormat(format, args);
            public void WarnFormat(string format, params object[] args) => m_log.WarnFormat(format, args);
            public void Error(object message) => m_log.Error(message);
            public void Error(object message, Exception exception) => m_log.Error(message, exception);
            public void ErrorFormat(string format, params object[] args) => m_log.ErrorFormat(format, args);
        }
    }
}
