using System.Diagnostics;

namespace VALNEVIK.Huxley.Utilities.Win32
{
    /// <summary>
    /// Opens URLs and documents with the program the shell associates with them.
    /// </summary>
    public static class Win32Wrapper
    {
        public static Process LaunchWebBrowser(string url)
        {
            return ShellExecute(url);
        }

        public static Process LaunchTextFile(string path)
        {
            return ShellExecute(path);
        }

        public static Process LaunchPdf(string path)
        {
            return ShellExecute(path);
        }

        private static Process ShellExecute(string target)
        {
            return Process.Start(new ProcessStartInfo(target) { UseShellExecute = true });
        }
    }
}
