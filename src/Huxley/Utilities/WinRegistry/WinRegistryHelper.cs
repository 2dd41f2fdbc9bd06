using System;
using Microsoft.Win32;

namespace VALNEVIK.Huxley.Utilities.WinRegistry
{
    /// <summary>
    /// Reads the product's settings from the registry: the current user's key first, then the
    /// machine's key written by the installer.
    /// </summary>
    public class WinRegistryHelper : IWinRegistryHelper
    {
        private const string ProductKey = @"SOFTWARE\VALNEVIK\Huxley";
        private const string ServerLocatorPortValue = "ServerLocatorPort";
        private const string LibraryRootPathValue = "LibraryRootPath";

        public int? GetServerLocatorPortNumber()
        {
            var value = GetValue(ServerLocatorPortValue);
            return value == null ? (int?)null : Convert.ToInt32(value);
        }

        public string GetLibaryRootPath()
        {
            return GetValue(LibraryRootPathValue) as string;
        }

        private static object GetValue(string name)
        {
            foreach (var root in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                using (var key = root.OpenSubKey(ProductKey))
                {
                    var value = key?.GetValue(name);
                    if (value != null)
                    {
                        return value;
                    }
                }
            }

            return null;
        }
    }
}
