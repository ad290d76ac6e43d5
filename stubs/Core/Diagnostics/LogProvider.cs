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
            public bool IsInfoEnabled => m_log.IsInfoEnabled;
            public bool IsWarnEnabled => m_log.IsWarnEnabled;
            public bool IsErrorEnabled => m_log.IsErrorEnabled;
            public bool IsFatalEnabled => m_log.IsFatalEnabled;

            public void Debug(object message) => m_log.Debug(message);
            public void Debug(object message, Exception exception) => m_log.Debug(message, exception);
            public void DebugFormat(string format, params object[] args) => m_log.DebugFormat(format, args);
            public void Info(object message) => m_log.Info(message);
            public void Info(object message, Exception exception) => m_log.Info(message, exception);
            public void InfoFormat(string format, params object[] args) => m_log.InfoFormat(format, args);
            public void Warn(object message) => m_log.Warn(message);
            public void Warn(object message, Exception exception) => m_log.Warn(message, exception);
            public void WarnFormat(string format, params object[] args) => m_log.WarnFormat(format, args);
            public void Error(object message) => m_log.Error(message);
            public void Error(object message, Exception exception) => m_log.Error(message, exception);
            public void ErrorFormat(string format, params object[] args) => m_log.ErrorFormat(format, args);
            public void Fatal(object message) => m_log.Fatal(message);
            public void Fatal(object message, Exception exception) => m_log.Fatal(message, exception);
            public void FatalFormat(string format, params object[] args) => m_log.FatalFormat(format, args);
        }
    }
}
