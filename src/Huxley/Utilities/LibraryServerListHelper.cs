using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.Huxley.Utilities
{
    /// <summary>
    /// The library servers found on the network, kept for the life of the process so screens can
    /// show a server's name for its address without searching again.
    /// </summary>
    public static class LibraryServerListHelper
    {
        private static LibraryServer[] _servers = new LibraryServer[0];

        public static IEnumerable<LibraryServer> GetServersFromCache()
        {
            return _servers;
        }

        /// <summary>
        /// Replaces the cached list with the servers just found.
        /// </summary>
        public static void CacheServers(IEnumerable<LibraryServer> servers)
        {
            _servers = servers.ToArray();
        }
    }

    public class LibraryServer
    {
        public string Address { get; set; }

        public string Name { get; set; }
    }
}
