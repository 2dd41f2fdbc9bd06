/*
 * Result of one speed test; AverageSpeedKBps is bytes per millisecond, roughly kilobytes per
 * second.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    public class SpeedTestResult
    {
        public SpeedTestType TestType;
        public int PayloadSizeBytes;
        public double TimeTakenMs;
        public double StandardDeviationMs;
        public double AverageSpeedKBps;
    }
}
