/*
 * Writes a one-off snapshot of each running process's memory counters to a comma-separated log
 * file under the given folder. WriteLog builds a timestamped file path, writes a header row, then
 * one row per process through WriteLogLine. WriteLogLine flushes after each row and swallows any
 * exception, so a process that exits or refuses access mid-snapshot loses only its own row.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
	public static class ProcessInfoLogger
	{
		private const String ProcessInfoLogName = "ProcessInfo";
		private const String ProcessInfoListenerName = "ProcessInfoListenerName";
		private const String ProcessInfoLogPrefix = "ProcessInfo";
		private const String LogExtension = ".log";

		public static void WriteLog(String logPath)
		{
			using (var processInfoListener = new TextWriterTraceListener(GetProcessInfoLogFilePath(logPath), ProcessInfoListenerName))
			{
				processInfoListener.WriteLine("Type, DateTime, ThreadId, MachineName, ProcessId, ProcessName, MainWindowTitle, " +
				                              "NonpagedSystemMemorySize64, PagedMemorySize64, PagedSystemMemorySize64, PeakPagedMemorySize64, PeakVirtualMemorySize64, PrivateMemorySize64, VirtualMemorySize64");
				
				foreach (Process processInfo in Process.GetProcesses())
				{
					// The row is built inside a lambda so that reading a property of an exited or
					// inaccessible process throws within WriteLogLine's try instead of ending the
					// loop.
					WriteLogLine(processInfoListener, () => string.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}, {11}, {12}, {13}",
						"ProcessInfo", DateTime.UtcNow, Thread.CurrentThread.ManagedThreadId,
						processInfo.MachineName, processInfo.Id, processInfo.ProcessName, processInfo.MainWindowTitle,
						processInfo.NonpagedSystemMemorySize64, processInfo.PagedMemorySize64,
						processInfo.PagedSystemMemorySize64, processInfo.PeakPagedMemorySize64, processInfo.PeakVirtualMemorySize64,
						processInfo.PrivateMemorySize64, processInfo.VirtualMemorySize64));
				}
				processInfoListener.Close();
			}
		}

		private static void WriteLogLine(TextWriterTraceListener listener, Func<String> text)
		{
			try
			{
				listener.WriteLine(text());
				listener.Flush();
			}
			catch
			{
			}
		}

		private static String GetProcessInfoLogFilePath(String basePath)
		{
			// The name carries a UTC timestamp to the second.
			return Path.Combine(basePath, ProcessInfoLogPrefix + "-" + GetFormatedDateTime() + LogExtension);
		}

		private static String GetFormatedDateTime() 
		{
			return DateTime.UtcNow.ToString("yyyyMMddHHmmss");
		}
	}
}
