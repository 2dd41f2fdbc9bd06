/*
 * Trace route outcome: the host that was pinged, every hop in order, and the last positive
 * roundtrip time.
 */
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    public class TraceRouteResult
    {
        public string HostNameOrAddress;
        public long LastRoundtripTime;
        public IEnumerable<TracePingResult> PingResults;
    }
}
