/*
 * Finds one local library root folder per process and tests whether file paths fall under it. The
 * root is the registry setting if the current user can write there, else a default folder under
 * the shared documents folder, else the same folder under the user's documents, created if
 * missing. The lazy field works this out on the first call to GetLocalLibraryRoot, and the path
 * checks compare against that cached value.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using VALNEVIK.Huxley.Utilities.WinRegistry;
using VALNEVIK.Huxley.Utilities.FileSystem;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;
using Path = System.IO.Path;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    using Exception = System.Exception;
    public class MyLocalLibraryPathHelper : IMyLocalLibraryPathHelper
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The value is computed once and shared by all instances; with the default Lazy mode, an
        /// exception from the factory is cached and rethrown on every later read.
        /// </summary>
        private static readonly Lazy<string> LibraryRootPath = new Lazy<string>(GetAndCreateLibraryRootFolder);

        private const string DefaultLibraryRootFolder = "My AccountRight Files";

        /// <summary>
        /// Returns true only when the folder exists, at least one WriteData rule for a role of the
        /// current user allows access, and no such rule denies it; any exception is logged and
        /// counts as no access.
        /// </summary>
        private static bool TryAccessToFolder(string folderPath)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(folderPath))
                {
                    var directoryInfo = new DirectoryInfo(folderPath);

                    if (!directoryInfo.Exists)
                        return false;

                    var identity = WindowsIdentity.GetCurrent();
                    if (identity == null)
                        return false;

                    var principal = new WindowsPrincipal(identity);

                    // Inherited rules are included, and each rule's identity must be a SID in the
                    // current user's token to count.
                    var directoryAccessRule = directoryInfo.GetAccessControl(AccessControlSections.Access)
                                                            .GetAccessRules(true, true, typeof(SecurityIdentifier))
                                                            .OfType<FileSystemAccessRule>()
                                                            .Where(rule => rule.IdentityReference is SecurityIdentifier
                                                                        && rule.FileSystemRights.HasFlag(FileSystemRights.WriteData)
                                                                        && principal.IsInRole(rule.IdentityReference as SecurityIdentifier))
                                                            .ToList();

                    // For example, an Allow rule for Users with a Deny rule for Everyone, both
                    // covering WriteData, gives false.
                    return  directoryAccessRule.Any(rule => rule.AccessControlType == AccessControlType.Allow)
                            && directoryAccessRule.All(rule => rule.AccessControlType != AccessControlType.Deny);
                }
            }
            catch (Exception exception)
            {   
                Logger.LogException(LogLevel.Error, string.Format("Checking access to folder: {0}", folderPath), exception);
            }

            return false;
        }

        private static string GetAndCreateLibraryRootFolder()
        {
            var folderPath = new WinRegistryHelper().GetLibaryRootPath();
            if (!TryAccessToFolder(folderPath))
            {
                Logger.Information("There is no library root set in registry or user doesn't have access to the folder: '{0}'", folderPath);
                folderPath = Path.Combine(PathUtils.GetAllUsersDocumentsBaseFolder(false), DefaultLibraryRootFolder);
                if (!TryAccessToFolder(folderPath))
                {
                    Logger.Information("The default public folder doesn't exist or user doesn't have access to the folder: '{0}'", folderPath);
                    folderPath = Path.Combine(PathUtils.GetUserDocumentsBaseFolder(true), DefaultLibraryRootFolder);
                    // This last fallback is created but its write access is not checked.
                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }
                }
            }

            Logger.Information("Library root folder: '{0}'", folderPath);

            // Trimming the trailing backslash lets callers append a separator, so "C:\Lib\"
            // becomes "C:\Lib".
            return Path.GetFullPath(folderPath).TrimEnd('\\');
        }

        public string GetLocalLibraryRoot()
        {
            return LibraryRootPath.Value;
        }

        public bool IsFileInLibrary(string filePath)
        {
            // The appended separator stops a sibling such as "C:\LibOld\a.txt" from matching root
            // "C:\Lib"; the root path itself does not count as in the library.
            return filePath.StartsWith(GetLocalLibraryRoot() + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        public string GetRelativePath(string filePath)
        {
            if (!IsFileInLibrary(filePath))
                return string.Empty;

            // The result keeps its leading separator: root "C:\Lib" and "C:\Lib\a\b.txt" give
            // "\a\b.txt".
            return filePath.Substring(GetLocalLibraryRoot().Length);
        }
    }
}
