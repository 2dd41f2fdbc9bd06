namespace VALNEVIK.Huxley.Utilities
{
    public static class FormattingUtility
    {
        /// <summary>
        /// Splits a library id "server:port*folder\file" into its server, port and location
        /// ("folder\file"). A text without '*' is no library id: the server stays empty, the port 0
        /// and the whole text is the location.
        /// </summary>
        public static void TokeniseServerNetworkPath(string uri, out string server, out int port, out string path)
        {
            server = string.Empty;
            port = 0;
            path = uri;

            var separator = uri.IndexOf('*');
            if (separator < 0)
            {
                return;
            }

            var serverAndPort = uri.Substring(0, separator);
            path = uri.Substring(separator + 1);
            var colon = serverAndPort.LastIndexOf(':');
            server = colon < 0 ? serverAndPort : serverAndPort.Substring(0, colon);
            if (colon >= 0)
            {
                int.TryParse(serverAndPort.Substring(colon + 1), out port);
            }
        }
    }
}
