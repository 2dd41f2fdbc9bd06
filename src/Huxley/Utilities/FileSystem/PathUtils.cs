using System.IO;
using static System.Environment;

namespace VALNEVIK.Huxley.Utilities.FileSystem
{
    /// <summary>
    /// The product's per-user and shared base folders; each is created on request.
    /// </summary>
    public static class PathUtils
    {
        private const string ProductFolder = @"VALNEVIK\Huxley";

        /// <summary>%APPDATA%\VALNEVIK\Huxley: the product's per-user settings folder.</summary>
        public static string GetUserAppDataProductBaseFolder(bool create)
        {
            return Prepare(Path.Combine(GetFolderPath(SpecialFolder.ApplicationData), ProductFolder.Replace('\\', Path.DirectorySeparatorChar)), create);
        }

        /// <summary>The public (all users) documents folder.</summary>
        public static string GetAllUsersDocumentsBaseFolder(bool create)
        {
            return Prepare(GetFolderPath(SpecialFolder.CommonDocuments), create);
        }

        /// <summary>The current user's documents folder.</summary>
        public static string GetUserDocumentsBaseFolder(bool create)
        {
            return Prepare(GetFolderPath(SpecialFolder.MyDocuments), create);
        }

        private static string Prepare(string folder, bool create)
        {
            if (create && folder.Length > 0 && !Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            return folder;
        }
    }
}
