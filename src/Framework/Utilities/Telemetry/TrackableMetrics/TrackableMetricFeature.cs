/*
 * Feature name strings for telemetry; each field holds exactly its own name as text.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities.Telemetry.TrackableMetrics
{
    public static class TrackableMetricFeature
    {
        public static string ReceivePaymentAdvancedSearchCardCombo = "ReceivePaymentAdvancedSearchCardCombo";
        public static string CombineTaxCode = "CombineTaxCode";
        public static string Startup = "Startup";
        public static string Report = "Report";
    }
}
