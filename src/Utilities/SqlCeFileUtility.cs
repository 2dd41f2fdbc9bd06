using VALNEVIK.Huxley.Utilities.FileSystem;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// Provides convenience methods for dealing with SqlCe files, primarily for Sqlce 3.5 apps but reusable for 4.x apps
    /// </summary>
    public class SqlCeFileUtility
    {
        /// <summary>
        /// Determines if the specified path, is a local non UNC path.
        /// </summary>
        /// <param name="path">The path to test</param>
        /// <returns>True if the specified path is a local non UNC path</returns>
        public static bool IsLocalMachineNonUncPath(string path)
        {
            var pathHelper = new PathHelper();
            return IsLocalMachineNonUncPath(path, pathHelper);
        }

        /// <summary>
        /// A path counts as local only when it is rooted, not UNC, an existing directory and not on
        /// a network drive; checks run in that order and stop at the first failure. The overload
        /// taking IPathHelper allows the file system to be substituted.
        /// </summary>
        public static bool IsLocalMachineNonUncPath(string path, IPathHelper pathHelper)
        {
            if (pathHelper.IsPathRooted(path) == false)
                return false;

            if (pathHelper.IsPathUnc(path))
                return false;

            if (pathHelper.DirectoryExists(path) == false)
                return false;

            return pathHelper.IsNetworkPath(path) == false;
        }
    }
}
