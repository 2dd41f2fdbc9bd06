/*
 * Event name strings for telemetry. ReportTracker sends ReportGenerate ("Generate").
 * OpenEntryPoint's value is "OpenAttempt", not its field name.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities.Telemetry.TrackableMetrics
{
    public static class TrackableMetricReference
    {
        public static string Error = "Error";
        public static string Launch = "Launch";
        public static string Combine = "Combine";
        public static string Help = "Help";
        public static string Service = "Service";
        public static string OpenEntryPoint = "OpenAttempt";
        public static string OpenSuccess = "OpenSuccess";
        public static string ReportGenerate = "Generate";
        public static string ReportStart = "Start";
        public static string ReportEnd = "End";
        public static string Search = "Search";
        public static string Exit = "Exit";
    }
}
