/*
 * Keeps the last SSO login email in a text file under the user's product app-data folder, and
 * SystemBrowser reads it to pre-fill login_hint. A single static lock serializes reads and writes
 * within the process. All exceptions are swallowed: reads then yield null and writes are dropped.
 */
using System;
using System.IO;
using VALNEVIK.Huxley.Utilities.FileSystem;

namespace VALNEVIK.Huxley.UI.Framework.OAuth
{
    using Exception = System.Exception;
    /// <summary>
    /// Persists the last SSO login email (login_hint) to disk.
    /// </summary>
    public static class SsoLoginHintStorage
    {
        private const string FileName = "SsoLoginHint.txt";
        private static readonly object Lock = new object();

        private static string FilePath
        {
            get
            {
                var baseFolder = PathUtils.GetUserAppDataProductBaseFolder(true);
                return Path.Combine(baseFolder, FileName);
            }
        }

        public static string GetLastLoginEmail()
        {
            try
            {
                lock (Lock)
                {
                    if (!File.Exists(FilePath))
                        return null;
                    var content = File.ReadAllText(FilePath);
                    // Empty or whitespace-only content counts as no hint. Otherwise surrounding
                    // spaces and newlines are removed before returning.
                    return string.IsNullOrWhiteSpace(content) ? null : content.Trim();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static void SetLastLoginEmail(string email)
        {
            try
            {
                lock (Lock)
                {
                    var dir = Path.GetDirectoryName(FilePath);
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    // A null email writes an empty file, which GetLastLoginEmail then reports as
                    // null.
                    File.WriteAllText(FilePath, email ?? string.Empty);
                }
            }
            catch (Exception)
            {
                // Best-effort only; avoid failing login if persistence fails.
            }
        }
    }
}
