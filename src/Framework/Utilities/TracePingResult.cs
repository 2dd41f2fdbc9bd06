/*
 * One trace route hop; timed-out hops keep RoundtripTime 0.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    public class TracePingResult
    {
        public int Ttl;
        public long RoundtripTime;
        public string IpAddress;
        public string HostName;
    }
}
