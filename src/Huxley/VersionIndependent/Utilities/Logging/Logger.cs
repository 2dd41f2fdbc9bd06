using System;

namespace VALNEVIK.Huxley.VersionIndependent.Utilities.Logging
{
    /// <summary>
    /// The product's logger over an NLog logger.
    /// </summary>
    public class Logger : ILogger
    {
        private readonly NLog.Logger _logger;

        public Logger(NLog.Logger logger)
        {
            _logger = logger;
        }

        public void Debug(string message) => _logger.Debug(message);
        public void Debug(string format, params object[] args) => _logger.Debug(format, args);
        public void Information(string message) => _logger.Info(message);
        public void Information(string format, params object[] args) => _logger.Info(format, args);
        public void Warning(string message) => _logger.Warn(message);
        public void Warning(string format, params object[] args) => _logger.Warn(format, args);
        public void Error(string message) => _logger.Error(message);
        public void Error(string format, params object[] args) => _logger.Error(format, args);
        public void DebugException(string message, Exception exception) => _logger.Debug(exception, message);
        public void WarningException(string message, Exception exception) => _logger.Warn(exception, message);
        public void ErrorException(string message, Exception exception) => _logger.Error(exception, message);
        public void ErrorException(Exception exception) => _logger.Error(exception, exception.Message);

        public void LogException(LogLevel level, string message, Exception exception)
        {
            _logger.Log(ToNLogLevel(level), exception, message);
        }

        private static NLog.LogLevel ToNLogLevel(LogLevel level)
        {
            switch (level)
            {
                case LogLevel.Debug: return NLog.LogLevel.Debug;
                case LogLevel.Information: return NLog.LogLevel.Info;
                case LogLevel.Warning: return NLog.LogLevel.Warn;
                default: return NLog.LogLevel.Error;
            }
        }
    }
}
