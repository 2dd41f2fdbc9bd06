using System;

namespace VALNEVIK.Huxley.VersionIndependent.Utilities.Logging
{
    public interface ILogger
    {
        void Debug(string message);
        void Debug(string format, params object[] args);
        void Information(string message);
        void Information(string format, params object[] args);
        void Warning(string message);
        void Warning(string format, params object[] args);
        void Error(string message);
        void Error(string format, params object[] args);
        void DebugException(string message, Exception exception);
        void WarningException(string message, Exception exception);
        void ErrorException(string message, Exception exception);
        void ErrorException(Exception exception);
        void LogException(LogLevel level, string message, Exception exception);
    }
}
