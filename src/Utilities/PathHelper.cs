namespace VALNEVIK.Huxley.UI.Utilities
{
    using System;
    using System.IO;
    using Framework;

    /// <summary>
    /// Provides testing functionality for paths.
    /// </summary>
    public class PathHelper : IPathHelper
    {
        /// <summary>
        /// Determines if a path is network specific.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>If the path is network specific.</returns>
        public bool IsNetworkPath(string path)
        {
            // GetPathRoot returns null for a null path and an empty string for a relative one;
            // neither is a network path.
            string pathRoot = Path.GetPathRoot(path);
            
            if (!string.IsNullOrEmpty(pathRoot))
            {
                DriveInfo info = new DriveInfo(pathRoot);

                return info.DriveType == DriveType.Network;
            }

            return false;
        }

        /// <summary>
        /// Determines if a path exists.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>If the path exists.</returns>
        public bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// Determines if a path is UNC.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>If the path is UNC.</returns>
        public bool IsPathUnc(string path)
        {
            // A path that is no absolute URI, such as "\data", is not UNC.
            Uri uri;
            
            return Uri.TryCreate(path, UriKind.Absolute, out uri) && uri.IsUnc;
        }

        /// <summary>
        /// Determines if a path is rooted.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>If the path is rooted.</returns>
        public bool IsPathRooted(string path)
        {
            return Path.IsPathRooted(path);
        }
    }
}
