/*
 * Runs network diagnostics against the cloud diagnostics service and the network route to a host.
 * The download and upload tests make one untimed warm-up call, then time each iteration and reduce
 * the times to a mean, a standard deviation and a speed. The trace route pings the target with TTL
 * 1, 2, 3 and so on, one recursive call per hop, and records the roundtrip time, address and
 * resolved name of each hop. The service is created on first use and shared by both speed tests.
 */
using VALNEVIK.Huxley.Collaboration.Interfaces;
using VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    public class CloudDiagnosticsMeter
    {
        private readonly IUIApplication _application;

        /// <summary>
        /// Filled on first access by the CloudDiagnosticsService property and reused for every
        /// later call.
        /// </summary>
        private ICloudDiagnosticsService _cloudDiagnosticsService;

        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Wait for each single trace route ping, so a hop that never answers costs up to ten
        /// seconds.
        /// </summary>
        private const int PingTimeout = 10000; // in milliseconds

        #region Trace Route Constants

        private const int MaxTtl = 30;

        /// <summary>
        /// Number of timed-out hops in a row that ends the trace; a TtlExpired reply sets the count
        /// back to zero.
        /// </summary>
        private const int MaxTimeouts = 3;

        private const string UndefinedIpAddress = "*";

        private const string UndefinedHostName = "*";

        /// <summary>
        /// Shown as the host name of a hop whose ping timed out, in place of a reverse lookup.
        /// </summary>
        private const string TimeoutedHostName = "Request timed out.";

        private static readonly byte[] PingBuffer = Encoding.ASCII.GetBytes("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa"); // same size as ICMP

        #endregion Trace Route Constants

        public CloudDiagnosticsMeter(IUIApplication application)
        {
            _application = application;
        }

        private ICloudDiagnosticsService CloudDiagnosticsService
        {
            get
            {
                return _cloudDiagnosticsService ?? (_cloudDiagnosticsService = _application.CreateCollabService<ICloudDiagnosticsService>());
            }
        }

        /// <summary>
        /// Measures the speed of downloading payload repeatedly and calculates its average speed
        /// </summary>
        /// <param name="payloadSizeBytes">The size of the payload to be built and returned</param>
        /// <param name="iterationCount">The times of measurements to be repeated</param>
        /// <returns>The instance of SpeedTestResult class encapsulating the result of the measuremnts</returns>
        public SpeedTestResult MeasureDownloadSpeed(int payloadSizeBytes, int iterationCount)
        {
            if (payloadSizeBytes <= 0)
            {
                throw new System.ArgumentOutOfRangeException("payloadSizeBytes");
            }

            if (iterationCount <= 0)
            {
                throw new System.ArgumentOutOfRangeException("iterationCount");
            }

            var measurementsMs = new List<double>();
            var results = new List<VALNEVIK.Huxley.Collaboration.Interfaces.DataContracts.CloudDiagnosticsData>();

            // Untimed warm-up call; it also triggers the lazy service creation, so that cost stays
            // out of the measured iterations.
            CloudDiagnosticsService.DownloadData(1);

            for (var i = 0; i < iterationCount; ++i)
            {
                var sw = Stopwatch.StartNew();
                var result = CloudDiagnosticsService.DownloadData(payloadSizeBytes);
                sw.Stop();
                // Subtracts the time the service reports for itself, leaving transfer overhead:
                // 250 ms measured with 40 ms reported gives 210. A negative difference is clamped
                // to 0.
                long responseTime = System.Math.Max(sw.ElapsedMilliseconds - result.ElapsedMilliseconds, 0);
                measurementsMs.Add(responseTime);

                results.Add(result);
            }

            var averageTime = measurementsMs.Average();
            // Population standard deviation: times of 100 and 300 ms give a mean of 200 and a
            // deviation of 100. The iterationCount check keeps the list non-empty, so Average
            // cannot throw.
            var standardDeviationMs = System.Math.Sqrt(measurementsMs.Average(v => (v - averageTime) * (v - averageTime)));

            // Bytes per millisecond roughly equals kilobytes per second: 102400 bytes in 200 ms
            // gives 512. A zero mean yields 0 instead of a division by zero.
            return new SpeedTestResult
            {
                TestType = SpeedTestType.Download,
                PayloadSizeBytes = payloadSizeBytes,
                TimeTakenMs = averageTime,
                StandardDeviationMs = standardDeviationMs,
                AverageSpeedKBps = averageTime > 0 ? (double)payloadSizeBytes / averageTime : 0
            };
        }

        /// <summary>
        /// Measures the speed of uploading payload repeatedly and calculates its average speed
        /// </summary>
        /// <param name="payloadSizeBytes">The size of the payload to be built and uploaded</param>
        /// <param name="iterationCount">The times of measurements to be repeated</param>
        /// <returns>The instance of SpeedTestResult class encapsulating the result of the measuremnts</returns>
        public SpeedTestResult MeasureUploadSpeed(int payloadSizeBytes, int iterationCount)
        {
            if (payloadSizeBytes <= 0)
            {
                throw new System.ArgumentOutOfRangeException("payloadSizeBytes");
            }

            if (iterationCount <= 0)
            {
                throw new System.ArgumentOutOfRangeException("iterationCount");
            }

            var measurementsMs = new List<double>();

            // Warm-up upload of a one-byte payload, kept outside the timed loop like the download
            // warm-up.
            CloudDiagnosticsService.UploadData(CloudDiagnosticsDataFactory.CreateNewData(1));

            for (var i = 0; i < iterationCount; ++i)
            {
                // The payload is built before the stopwatch starts, so only the service call is
                // timed, with no server-side time subtracted.
                var data = CloudDiagnosticsDataFactory.CreateNewData(payloadSizeBytes);

                var sw = Stopwatch.StartNew();
                CloudDiagnosticsService.UploadData(data);
                sw.Stop();

                measurementsMs.Add(sw.ElapsedMilliseconds);
            }

            var averageTime = measurementsMs.Average();
            var standardDeviationMs = System.Math.Sqrt(measurementsMs.Average(v => (v - averageTime) * (v - averageTime)));

            return new SpeedTestResult
            {
                TestType = SpeedTestType.Upload,
                PayloadSizeBytes = payloadSizeBytes,
                TimeTakenMs = averageTime,
                StandardDeviationMs = standardDeviationMs,
                AverageSpeedKBps = averageTime > 0 ? (double)payloadSizeBytes / averageTime : 0
            };
        }

        public TraceRouteResult MeasureTraceRoute(string url)
        {
            if (url == null)
            {
                throw new System.ArgumentNullException("url");
            }

            var hostNameOrAddress = url.Contains("://") ? new Uri(url).DnsSafeHost : url;
            var pingResults = TraceRouteImpl(hostNameOrAddress).ToList();

            // LastRoundtripTime is the last positive hop time, or 0 when every hop has 0, for
            // example when all of them timed out.
            return new TraceRouteResult
            {
                HostNameOrAddress = hostNameOrAddress,
                PingResults = pingResults,
                LastRoundtripTime = pingResults.Select(x => x.RoundtripTime).LastOrDefault(x => x > 0)
            };
        }

        /// <summary>
        /// Sends one ping whose TTL limits it to the current hop, then recurses with ttl + 1 while
        /// the switch below allows it. The results come back in hop order, and the recursion is at
        /// most MaxTtl calls deep.
        /// </summary>
        private static IEnumerable<TracePingResult> TraceRouteImpl(string hostNameOrAddress, int ttl = 1, int timeouts = 0)
        {
            var results = new List<TracePingResult>();
            var pingSender = new Ping();
            // The second argument sets don't-fragment; the TTL makes the router at that hop answer
            // with TtlExpired.
            var options = new PingOptions(ttl, true);

            var sw = Stopwatch.StartNew();
            var reply = pingSender.Send(hostNameOrAddress, PingTimeout, PingBuffer, options);
            sw.Stop();
            pingSender.Dispose();

            if (reply == null)
            {
                _logger.Warning("TraceRoute to '{0}' failed at ttl={1}", hostNameOrAddress, ttl);
                return results;
            }

            // A hop with no positive RoundtripTime falls back to the stopwatch time, and a
            // timed-out hop gets 0.
            var replyTimeMs = reply.Status != IPStatus.TimedOut ? sw.ElapsedMilliseconds : 0;
            var roundtripTime = reply.RoundtripTime > 0 ? reply.RoundtripTime : replyTimeMs;
            var ipAddress = reply.Address != null ? reply.Address.ToString() : UndefinedIpAddress;
            var hostName = reply.Status != IPStatus.TimedOut ? GetHostName(reply) : TimeoutedHostName;

            results.Add(new TracePingResult { Ttl = ttl, RoundtripTime = roundtripTime, IpAddress = ipAddress, HostName = hostName });

            bool hasNext = false;
            // Success ends the trace at the target and TtlExpired continues below MaxTtl. A
            // timeout continues only until three in a row: if hops 5, 6 and 7 time out, the count
            // reaches 3 at hop 7 and the trace stops there.
            switch (reply.Status)
            {
                case IPStatus.TimedOut:
                    ++timeouts;
                    hasNext = ttl < MaxTtl && timeouts < MaxTimeouts;
                    break;

                case IPStatus.Success: // final destination
                    break;

                case IPStatus.TtlExpired:
                default:
                    if (reply.Status == IPStatus.TtlExpired)
                    {
                        timeouts = 0;
                        hasNext = ttl < MaxTtl;
                    }
                    else
                    {
                        // unhandled status, stop here
                        _logger.Warning("TraceRoute to '{0}' stopped at ttl={1}, status={2}", hostNameOrAddress, ttl, reply.Status);
                    }
                    break;
            }

            if (hasNext)
            {
                var nextResults = TraceRouteImpl(hostNameOrAddress, ttl + 1, timeouts);
                results.AddRange(nextResults);
            }

            return results;
        }

        /// <summary>
        /// Reverse DNS lookup of the replying address; null when the reply has no address, "*" when
        /// the lookup throws.
        /// </summary>
        private static string GetHostName(PingReply reply)
        {
            if (reply == null || reply.Address == null)
            {
                return null;
            }

            try
            {
                return System.Net.Dns.GetHostEntry(reply.Address).HostName;
            }
            catch
            {
                // we cannot resolve host name, so we suppress any exception
                return UndefinedHostName;
            }
        }
    }
}
