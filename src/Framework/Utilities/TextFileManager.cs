/*
 * Writes a formatted error message to errorLog.txt in the user's documents base folder, replacing
 * any earlier file, then opens it.
 */
using System.IO;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.Utilities.FileSystem;
using VALNEVIK.Huxley.Utilities.Win32;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    public class TextFileManager : ITextFileManager
    {
        public void CreateAndOpen(GeneralException generalException)
        {
            var errorFile = PathUtils.GetUserDocumentsBaseFolder(true) + "\\errorLog.txt";

            using (var logTextFile = new StreamWriter(errorFile))
            {
                logTextFile.Write(generalException.FormatErrorMessage());
            }
            // Launched after the using block, so the file is already flushed and closed.
            Win32Wrapper.LaunchTextFile(errorFile);
        }
    }
}
