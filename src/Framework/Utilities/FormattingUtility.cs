using System;
using System.Text.RegularExpressions;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Context;
using ICardLookup = VALNEVIK.Huxley.Presentation.API.PresentationEntities.ICardLookup;
using Languages = VALNEVIK.Huxley.UI.Resources.Languages;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
	public static class FormattingUtility
	{
		/// <summary>
		/// Display mask for three groups of four digits separated by spaces.
		/// </summary>
		public const string SerialNumberDisplayMask = "\\d{4}\\ \\d{4}\\ \\d{4}";
		public const string SerialNumberFormat = @"(\d{4})(\d{4})(\d{4})";

		public static string NormaliseSerialNumber(string serialNumber)
		{
			// Removes every whitespace character; null and empty input come back unchanged.
			return !string.IsNullOrEmpty(serialNumber) ? Regex.Replace(serialNumber, @"\s", string.Empty) : serialNumber;
		}

		public static string FormatNormalisedSerialNumber(string normalisedSerialNumber)
		{
			// The input is normalised again before grouping, so "1234 56789012" becomes "1234 5678
			// 9012"; only the first twelve digits are grouped.
			return Regex.Replace(NormaliseSerialNumber(normalisedSerialNumber), SerialNumberFormat, "$1 $2 $3");
		}

		/// <summary>
		/// Formats a library id (example: {0}:{1}*{2}\{3})
		/// </summary>
		/// <param name="server">The server address.</param>
		/// <param name="port">The port.</param>
		/// <param name="folderPath">The folder path.</param>
		/// <param name="filename">The filename.</param>
		/// <returns>The library id.</returns>
		public static string FormatServerNetworkPath(string server, int port, string folderPath, string filename)
		{
			// Backslashes are trimmed from both ends of the folder and file name, so server "srv",
			// port 8080, folder "\Data\", file "Co" gives "srv:8080*Data\Co".
			return string.Format("{0}:{1}*{2}\\{3}", server, port, folderPath.Trim(new[] { '\\' }), filename.Trim(new[] { '\\' }));
		}

		/// <summary>
		/// splits a filename into a 'company file name' only and a relative path ('\' for root folder)
		/// for example, SampleFolder\Sample library will split into:
		/// CompanyFileName = Sample library
		/// FolderPath      = SampleFolder
		/// </summary>
		/// <param name="fullFilePath"></param>
		/// <param name="relativePath"></param>
		/// <param name="fileName"></param>
		public static void TokeniseRelativePath(string fullFilePath, out string relativePath, out string fileName)
		{
			// Without a backslash the whole input is the file name and the path stays the root
			// "\".
			relativePath = @"\";
			fileName = fullFilePath;

			if (fullFilePath.IndexOf('\\') >= 0)
			{
				// Splits at the last backslash: "A\B\File" gives fileName "File" and relativePath
				// "A\B"; a leading "\File" gives an empty relativePath, not "\".
				fileName = fullFilePath.Substring(fullFilePath.LastIndexOf('\\') + 1).Trim('\\');
				relativePath = fullFilePath.Substring(0, fullFilePath.LastIndexOf('\\')).Trim('\\');
			}
		}

		public static string GetMruHoverString(string companyFileName)
		{
			string serverAddress;
			int port;
			string companyfileLocationPath;
			VALNEVIK.Huxley.Utilities.FormattingUtility.TokeniseServerNetworkPath(companyFileName, out serverAddress, out port, out companyfileLocationPath);

			const string mruString = "{0}{1}{2} ";
			// Remote servers use their cached friendly name, falling back to the generic network
			// text when the address is not cached.
			var computer = !ClientNetworkHelper.IsLocalLibrary(serverAddress)
			               	? (GetServerFriendlyName(serverAddress) ?? Languages.MruHover_Network)
			               	: Languages.MruHover_MyComputer;
			// The hover text ends with a space after the newline, so entries joined together stay
			// separated.
			return string.Format(mruString, computer, companyfileLocationPath, Environment.NewLine);
		}

		/// <summary>
		/// Gets the server friendly name.
		/// </summary>
		/// <param name="address">The address.</param>
		/// <returns></returns>
		private static string GetServerFriendlyName(string address)
		{
			if (!string.IsNullOrWhiteSpace(address))
			{
				var serversFromCache = LibraryServerListHelper.GetServersFromCache();
				foreach (var library in serversFromCache)
				{
					// The address comparison is exact and case-sensitive, and the first cached
					// match wins.
					if (address.Equals(library.Address))
					{
						return string.Format("[{0}]", library.Name);
					}
				}
			}

			return null;
		}

		public static string GetServerNameOrIpAddress(string companyFileUri)
		{
			string serverAddress;
			int port;
			string companyfileLocationPath;
			VALNEVIK.Huxley.Utilities.FormattingUtility.TokeniseServerNetworkPath(companyFileUri, out serverAddress, out port,
					out companyfileLocationPath);
			return serverAddress;
		}

		/// <summary>
		/// Gets the Most Recently Used computer name.
		/// </summary>
		/// <param name="companyFileUri">The company file URI.</param>
		/// <returns>
		///   <c>Network Library</c> The resource string when given a network library
		///   <c>My Library</c> The resource string when given a local library
		/// </returns>
		public static string GetMruComputerName(string companyFileUri)
		{
			return (!IsLocalLibraryFile(companyFileUri)
			        	? Languages.Welcome_NetworkComputer
			        	: Languages.Welcome_MyLibrary);
		}

		/// <summary>
		/// Determins if a given company file is on a local library or not
		/// </summary>
		/// <param name="companyFileUri">The company file URI.</param>
		/// <returns> returns true if the company file is on local library and if the company file is on a network library it will return false.</returns>
		public static bool IsLocalLibraryFile(string companyFileUri)
		{
			var isLocalServer = true;

			// Files not in network mode are always treated as local, without tokenising.
			if (CompanyFileConstants.IsNetworkModeFile(companyFileUri))
			{
				string serverAddress;
				int port;
				string companyfileLocationPath;
				VALNEVIK.Huxley.Utilities.FormattingUtility.TokeniseServerNetworkPath(companyFileUri, out serverAddress, out port, out companyfileLocationPath);
                isLocalServer = ClientNetworkHelper.IsLocalLibrary(serverAddress);
			}

			return isLocalServer;
		}

		public static string GetCompanyfileLocationDisplayString(string companyfileLocationString, string serverName)
		{
			var directory = string.Empty;
			// A root "\" or empty location shows no directory; any other location gets exactly one
			// leading backslash.
			if (!string.IsNullOrEmpty(companyfileLocationString) && companyfileLocationString != @"\")
			{
				directory = @"\" + companyfileLocationString.TrimStart(new[] { '\\' });
			}

		    return string.Format("{0}{1}",
		                         string.IsNullOrEmpty(serverName) || Constants.HuxleyServer_Name_Local.Equals(serverName, StringComparison.OrdinalIgnoreCase)
		                         	? Languages.Local_Server_Name
		                         	: string.Format("[{0}]", serverName),
		                         directory);
		}

		public static string GetFullCardName(ICardLookup card)
		{
			// Individuals show as "Name, Name2", or Name alone when Name2 is empty; everyone else
			// shows CompanyName.
			if (card.IsIndividual)
			{
				return (!String.IsNullOrEmpty(card.Name2))
						? card.Name + ", " + card.Name2
						: card.Name;
			}

			return card.CompanyName;
		}
	}
}
