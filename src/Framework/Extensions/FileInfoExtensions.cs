/*
 * Reports a file as locked when opening it for exclusive read fails with an IOException.
 */
using System.IO;

namespace VALNEVIK.Huxley.UI.Framework.Extensions
{
    public static class FileInfoExtensions
    {
        public static bool IsLocked(this FileInfo file)
        {
            try
            {
                using (var stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None))
                    stream.Close();
            }
            catch (IOException e) when (!(e is FileNotFoundException) && !(e is DirectoryNotFoundException))
            {
                // Missing files or folders count as unlocked, and errors that are not IOException
                // propagate.
                return true;
            }

            return false;
        }
    }
}
