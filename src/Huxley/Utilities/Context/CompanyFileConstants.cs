using System;

namespace VALNEVIK.Huxley.Utilities.Context
{
    /// <summary>
    /// Classifies company-file names by the forms the product builds: "CLOUD:&lt;guid&gt;" for online
    /// files, "server:port*folder\file" for files opened through a library server (network mode),
    /// and a plain file path for files opened directly (local access mode).
    /// </summary>
    public static class CompanyFileConstants
    {
        public const string CloudFilePrefix = "CLOUD:";

        public static bool IsCloudFile(this string companyFileName)
        {
            return companyFileName != null && companyFileName.StartsWith(CloudFilePrefix, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsNetworkModeFile(this string companyFileName)
        {
            return !IsCloudFile(companyFileName) && companyFileName?.IndexOf('*') > 0;
        }

        public static bool IsLocalAccessModeFile(this string companyFileName)
        {
            return !string.IsNullOrEmpty(companyFileName) && !IsCloudFile(companyFileName) && !IsNetworkModeFile(companyFileName);
        }

        /// <summary>
        /// A network-mode file served by the library server on this computer.
        /// </summary>
        public static bool IsLocalLibraryFile(this string companyFileName)
        {
            if (!IsNetworkModeFile(companyFileName))
            {
                return false;
            }
            var serverAndPort = companyFileName.Substring(0, companyFileName.IndexOf('*'));
            var colon = serverAndPort.LastIndexOf(':');
            var server = colon > 0 ? serverAndPort.Substring(0, colon) : serverAndPort;
            return UI.Framework.Utilities.ClientNetworkHelper.IsLocalLibrary(server);
        }
    }
}
