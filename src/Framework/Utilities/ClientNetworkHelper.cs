/*
 * Static network helpers for the client. They decide whether a server name or IP address refers to
 * this machine, fetch backup, import, restore and migration share paths from a library service
 * created for a server and locator port, and read the local server locator port from the registry.
 * Three static caches are shared across calls: the machine's IP addresses, the registry helper
 * (created on first use unless injected), and the locator port. InjectWinRegistryHelper clears the
 * port cache so the next read uses the new helper. Company-file settings serialization forwards to
 * a new NewCompanyFileSettingsHelper each time.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Services.Helpers.NewCompanyFileService;
using VALNEVIK.Huxley.Context.CompanyFile;
using VALNEVIK.Huxley.Library.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.Utilities.WinRegistry;
using VALNEVIK.Huxley.UI.Resources;
using System;
using System.Linq;
using System.Net;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
	public static class ClientNetworkHelper
	{
		private static IPAddress[] _myAddresses;
		private static IWinRegistryHelper _registryHelper;
		private static int? _localLocatorPortNo;

		public static string SerializeCompanyFileSettingsToString(INewCompanyFileSettings settings)
		{
			var companyFileSettingsHelper = new NewCompanyFileSettingsHelper();
			return companyFileSettingsHelper.SerializeToString(settings);
		}

		public static INewCompanyFileSettings DeserializeCompanyFileSettingsFromString(string settings)
		{
			var companyFileSettingsHelper = new NewCompanyFileSettingsHelper();
			return companyFileSettingsHelper.DeserializeFromString(settings);
		}

		public static void InjectWinRegistryHelper(IWinRegistryHelper registryHelper)
		{
			_registryHelper = registryHelper;
			_localLocatorPortNo = null;
		}

		private static IWinRegistryHelper RegistryHelper
		{
			get
			{
				if (_registryHelper == null)
				{
					_registryHelper = new WinRegistryHelper();
				}

				return _registryHelper;
			}
		}

		public static int GetLocalServerLocatorPortNumber()
		{
			// The port is read once and then cached. A failed read, null or 0 falls back to 6962,
			// and that fallback is cached too. Later registry changes are not seen until
			// InjectWinRegistryHelper resets the cache.
			if (_localLocatorPortNo == null)
			{
				try
				{
					_localLocatorPortNo = RegistryHelper.GetServerLocatorPortNumber();
				}
				catch
				{
					// If we can't read the port number from the registry, use the default.
				}

				if (_localLocatorPortNo == null || _localLocatorPortNo == 0)
				{
					_localLocatorPortNo = 6962;
				}
			}

			return (int)_localLocatorPortNo;
		}

		public static string GetLocalServerName()
		{
			return Constants.HuxleyServer_Name_Local;
		}

		public static string GetBackupSharePath(IUIContext context)
		{
			bool isLocal;
			var libraryService = GetLibraryService(context, out isLocal);
			return libraryService.GetBackupSharePath(isLocal);
		}

		public static string GetImportSharePath(IUIContext context, string server, int locatorPortNo)
		{
			bool isLocal;
			var libraryService = GetLibraryService(context, server, locatorPortNo, out isLocal);
			return libraryService.GetImportSharePath(isLocal);
		}

		public static string GetRestoreSharePath(IUIContext context, string server, int locatorPortNo)
		{
			bool isLocal;
			var libraryService = GetLibraryService(context, server, locatorPortNo, out isLocal);

			return libraryService.GetRestoreSharePath(isLocal);
		}

		public static string GetMigrationSharePath(IUIContext context, string server, int locatorPortNo)
		{
			bool isLocal;
			var libraryService = GetLibraryService(context, server, locatorPortNo, out isLocal);

			return libraryService.GetMigrationSharePath(isLocal);
		}

		/// <summary>
		/// Blank names count as local, as do the local-server constant and the machine name, both
		/// compared case-insensitively. Anything else is checked as an IP literal.
		/// </summary>
		public static bool IsLocalLibrary(string server)
		{
			// Is it an empty string (it should never be at this point of execution)
			if (string.IsNullOrWhiteSpace(server))
			{
				return true;
			}

			// Is it the local machine name
			if (Constants.HuxleyServer_Name_Local.Equals(server, StringComparison.OrdinalIgnoreCase) ||
				server.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}

			// Is it one of the machines local IP addresses
			if (IsLocalIpAddress(server))
			{
				return true;
			}

			return false;
		}

		public static bool IsLocalIpAddress(string host)
		{
			try
			{
				// Is it the IP 4 local loopback address (127.0.0.1)
				if ("127.0.0.1".Equals(host))
				{
					return true;
				}

				// Get the IP addresses of the local machine
				if (_myAddresses == null || _myAddresses.Length == 0)
				{
					_myAddresses = Dns.GetHostAddresses(Dns.GetHostName());
				}

				// Is it one of the local IP addresses
				if (_myAddresses.Contains(IPAddress.Parse(host)))
				{
					return true;
				}
			}
			catch (System.Exception)
			{
			}

			return false;
		}

		private static ILibraryService GetLibraryService(IUIContext context, out bool isLocal)
		{
			// Share paths for the current connection need the context's locator port. Without it
			// an ArgumentException is thrown before any service is created.
			if (!context.CompanyFileServerLocatorPort.HasValue)
			{
				throw new ArgumentException("context.CompanyFileServerLocatorPort");
			}

			// Get the server to connect to
			var connection = context.Connection;
			isLocal = IsLocalLibrary(connection.Server);
			return context.CreateLibraryService(connection.Server, context.CompanyFileServerLocatorPort.Value);
		}

		private static ILibraryService GetLibraryService(IServiceCreator creator, string server, int locatorPortNo, out bool isLocal)
		{
			isLocal = IsLocalLibrary(server);
			return creator.CreateLibraryService(server, locatorPortNo);
		}
	}
}
