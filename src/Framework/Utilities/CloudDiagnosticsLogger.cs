/*
 * Writes network diagnostics as comma-separated text logs. Speed-test results and trace-route hops
 * each go to a new file in the given folder. Each file starts with a header row, followed by one
 * row per item, and every row is stamped with the current UTC time and the managed thread id.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
	public static class CloudDiagnosticsLogger
	{
		private const string CloudDiagnosticsLogName = "NetworkStatus";
		private const string CloudDiagnosticsListenerName = "CloudDiagnosticsListenerName";

		private const string SpeedTestLogPrefix = "SpeedTest";
		private const string TraceRouteLogPrefix = "TraceRoute";
		private const string LogExtension = ".log";

		public static void LogSpeedTestResults(string logFolderPath, IEnumerable<SpeedTestResult> results)
		{
			using (var traceListener = new TextWriterTraceListener(GetCloudDiagnosticsLogFilePath(logFolderPath, SpeedTestLogPrefix), CloudDiagnosticsListenerName))
			{
				traceListener.WriteLine("Type, DateTime, ThreadId, TestType, PayloadSizeBytes, TimeTakenMs, StandardDeviationMs, AverageSpeedKBps");

				foreach (var result in results)
				{
					// {5:0.#} and {6:0.#} keep at most one decimal place, so 12.34 becomes 12.3.
					// {7:0.} rounds the speed to a whole number, so 512.6 becomes 513.
					var messageToLog = string.Format("{0}, {1}, {2}, {3}, {4}, {5:0.#}, {6:0.#}, {7:0.}", 
						SpeedTestLogPrefix,
						DateTime.UtcNow,
						Thread.CurrentThread.ManagedThreadId,
						result.TestType.ToString(),
						result.PayloadSizeBytes,
						result.TimeTakenMs,
						result.StandardDeviationMs,
						result.AverageSpeedKBps);

					traceListener.WriteLine(messageToLog);
				}

				// Ensure these log events are force flushed to disk
				traceListener.Flush();
				traceListener.Close();
			}
		}

		public static void LogTraceRouteResult(string logFolderPath, TraceRouteResult result)
		{
			using (var traceListener = new TextWriterTraceListener(GetCloudDiagnosticsLogFilePath(logFolderPath, TraceRouteLogPrefix), CloudDiagnosticsListenerName))
			{
				traceListener.WriteLine("Type, DateTime, ThreadId, TTL, RoundtripTime, IpAddress, HostName");

				// Rows follow the order of result.PingResults. An empty list leaves only the
				// header.
				foreach (var pingResult in result.PingResults)
				{
					var messageToLog = string.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}", 
						TraceRouteLogPrefix,
						DateTime.UtcNow,
						Thread.CurrentThread.ManagedThreadId,
						pingResult.Ttl,
						pingResult.RoundtripTime,
						pingResult.IpAddress,
						pingResult.HostName);

					traceListener.WriteLine(messageToLog);
				}

				// Ensure these log events are force flushed to disk
				traceListener.Flush();
				traceListener.Close();
			}
		}

		/// <summary>
		/// Names follow the pattern NetworkStatus-SpeedTest-yyyyMMddHHmmss.log with the time in
		/// UTC. Two calls with the same prefix in the same second produce the same name.
		/// </summary>
		private static string GetCloudDiagnosticsLogFilePath(string basePath, string prefix)
		{
#pragma warning disable R2256
			var fileName = string.Format("{0}-{1}-{2}{3}", CloudDiagnosticsLogName, prefix, GetFormatedDateTime(), LogExtension);

			return Path.Combine(basePath, fileName);
#pragma warning restore R2256
		}

		private static string GetFormatedDateTime()
		{
			return DateTime.UtcNow.ToString("yyyyMMddHHmmss");
		}
	}
}
