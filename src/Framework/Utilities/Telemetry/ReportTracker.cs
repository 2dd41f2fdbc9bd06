using System;
using VALNEVIK.Huxley.UI.Framework.Utilities.Telemetry.TrackableMetrics;
using VALNEVIK.Huxley.Utilities.Context;

namespace VALNEVIK.Huxley.UI.Framework.Utilities.Telemetry
{
    public static class ReportTracker
    {
        /// <summary>
        /// A null or empty reportName means nothing was generated, and the event is skipped.
        /// </summary>
        public static void Track(string reportName, string entryPoint, bool isCustom, int noOfPage)
        {
            if (string.IsNullOrEmpty(reportName)) return; // No report was generated

            TrackEvent(reportName, entryPoint, isCustom, noOfPage, TrackableMetricReference.ReportGenerate);
        }

        public static void TrackEvent(string reportName, string entryPoint, bool isCustom, int noOfPage, string eventName)
        {
            if (string.IsNullOrEmpty(reportName)) return; // No report was generated

            // A new tracker is built on every call with an empty version string. An app setting
            // that is present but not "true" or "false" leaves telemetry off.
            ITelemetryTracker telemetryTracker = new TelemetryTracker(string.Empty, Boolean.TryParse(ConfigurationHelper.Instance.GetAppSetting<string>("IsTelemetryEnabled", "false"), out var isTelemetryEnabled) && isTelemetryEnabled);
            telemetryTracker.TraceReportGeneration(reportName, entryPoint, isCustom, noOfPage, eventName);
        }
    }
}
