/*
 * Masker that replaces Windows file paths in text with the word MaskedFilePath and keeps the file
 * extension.
 */
using VALNEVIK.Huxley.Utilities.General;

namespace VALNEVIK.Huxley.UI.Framework.DataProtectors
{
    public class FilePathMasker : IMask
    {
        /// <summary>
        /// Example: "C:\Users\a\b.pdf" becomes "MaskedFilePath.pdf". The greedy .* runs up to the
        /// last position where the lookahead still matches.
        /// </summary>
        private const string FilePathRegularExpression = @"[a-zA-Z]:\\Users\\.*(\s)?.*(?=.pdf|.myox|.docx|.xls|.doc|.xlsx|.txt|.config)";
        /// <summary>
        /// This second pass covers any drive, not only \Users. Paths already replaced by the first
        /// pass no longer start with a drive letter, so they are not matched again.
        /// </summary>
        private const string FileMyoxFilePathRegularExpression = @"[a-zA-Z]:\\.*(\s)?.*(?=(.myox|.myo))";

        public string Mask(string message)
        {
            if (message.IsEmpty())
            {
                return message;
            }
            var result = RegexReplacer.Replace(message, FilePathRegularExpression, "MaskedFilePath");
            return RegexReplacer.Replace(result, FileMyoxFilePathRegularExpression, "MaskedFilePath");
        }
    }
}
