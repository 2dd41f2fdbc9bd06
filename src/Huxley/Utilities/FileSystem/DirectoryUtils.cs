using System;

namespace VALNEVIK.Huxley.Utilities.FileSystem
{
    public static class DirectoryUtils
    {
        /// <summary>
        /// Turns a file URI such as Assembly.CodeBase ("file:///C:/x/a.dll") into a local path.
        /// </summary>
        public static string GetPathFromUri(string codeBase)
        {
            return new Uri(codeBase).LocalPath;
        }
    }
}
