using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using NLog.Config;
using NLog.Targets;
using VALNEVIK.Huxley.Utilities.FileSystem;

namespace VALNEVIK.Huxley.VersionIndependent.Utilities.Logging
{
    /// <summary>
    /// Hands out loggers named after the calling class. NLog does the writing: an NLog.config of
    /// the host program decides the targets; without one, lines go to "Logs\Huxley.log" in the
    /// user's product folder.
    /// </summary>
    public static class LogManager
    {
        static LogManager()
        {
            if (NLog.LogManager.Configuration != null) return;
            var config = new LoggingConfiguration();
            var fileName = Path.Combine(PathUtils.GetUserAppDataProductBaseFolder(false), "Logs", "Huxley.log");
            config.AddRuleForAllLevels(new FileTarget("file") { FileName = fileName });
            NLog.LogManager.Configuration = config;
        }

        /// <summary>
        /// Names the logger after <paramref name="loggerType"/>, or after the calling class when null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ILogger GetCurrentClassLogger(Type loggerType = null)
        {
            var type = loggerType ?? new StackFrame(1, false).GetMethod()?.DeclaringType;
            // Lambdas and iterators live in compiler-made nested classes; name the class that wrote them.
            while (type?.DeclaringType != null && type.Name.Contains("<"))
            {
                type = type.DeclaringType;
            }
            return new Logger(NLog.LogManager.GetLogger(type?.FullName ?? "Huxley"));
        }
    }
}
