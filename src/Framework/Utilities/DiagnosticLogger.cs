/*
 * Static wrappers that write information-level log entries for company-file diagnostics and for
 * form loading, load time and closing, each with a fixed message template.
 */
using System;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// Writes the timing of company-file and screen loading to the log.
    /// </summary>
    public static class DiagnosticLogger
    {
        /// <summary>
        /// One logger for the whole class, created once during static initialisation.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        public static void WriteToDiagnosticsLog(string message, Guid companyFileId)
        {
            Logger.Information("{0}: {1}", message, companyFileId);
        }

        public static void WriteLoadingForm(UIViewType viewType)
        {
            Logger.Information("Loading form {0}", viewType);
        }

        public static void WriteLoadingFormModal(UIViewType viewType)
        {
            Logger.Information("Loading modal form {0}", viewType);
        }

        public static void WriteLoadedForm(TimeSpan elapsed, UIViewType viewType)
        {
            // The cast drops the fraction, so 1234.9 ms is logged as 1234.
            Logger.Information("Loaded form {0} in {1} ms", viewType, (long) elapsed.TotalMilliseconds);
        }

        public static void WriteFormClosed(UIViewType viewType)
        {
            Logger.Information("Closed form {0}", viewType);
        }

        public static void WriteFormClosing(UIViewType[] viewTypes)
        {
            // Joins the enum names with ", ", so Generic and Login become "Generic, Login"; an
            // empty array logs an empty list.
            Logger.Information("Closing forms: {0}", string.Join(", ", viewTypes));
        }
    }
}
