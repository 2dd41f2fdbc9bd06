/*
 * Holds the most recent token-flow trace lines in memory as a process-wide singleton. Write
 * enqueues a line and drops the oldest once there are more than 50. GetRecentLogs copies out the
 * newest lines in oldest-first order. Both take the same lock and swallow exceptions raised inside
 * it.
 */
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Framework.OAuth
{
    using Exception = System.Exception;
    internal class TokenFlowMemoryLogger
    {
        private const int DefaultBufferSize = 50;

        private readonly Queue<string> _logQueue = new Queue<string>();
        private readonly object _gate = new object();
        private static readonly TokenFlowMemoryLogger InstanceValue = new TokenFlowMemoryLogger();

        public static TokenFlowMemoryLogger Instance
        {
            get { return InstanceValue; }
        }

        public void Write(string message)
        {
            if (string.IsNullOrWhiteSpace(message))
            {
                return;
            }

            lock (_gate)
            {
                try
                {
                    _logQueue.Enqueue(message);

                    // Keeps at most 50 entries, so the 51st write drops the oldest line.
                    while (_logQueue.Count > DefaultBufferSize)
                    {
                        _logQueue.Dequeue();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public IList<string> GetRecentLogs(int maxEntries)
        {
            // Zero or a negative count returns an empty list without taking the lock.
            if (maxEntries <= 0)
            {
                return new List<string>();
            }

            lock (_gate)
            {
                try
                {
                    var logsArray = _logQueue.ToArray();
                    if (logsArray.Length <= maxEntries)
                    {
                        return new List<string>(logsArray);
                    }

                    // For example, with 50 buffered entries and maxEntries 30, startIndex is 20,
                    // so entries 20 to 49 are returned: the newest 30, in their original order.
                    var startIndex = logsArray.Length - maxEntries;
                    var result = new List<string>(maxEntries);
                    for (var i = startIndex; i < logsArray.Length; i++)
                    {
                        result.Add(logsArray[i]);
                    }

                    return result;
                }
                catch (Exception)
                {
                    return new List<string>();
                }
            }
        }
    }
}
