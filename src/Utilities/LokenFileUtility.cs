namespace VALNEVIK.Huxley.UI.Utilities
{
    using System.Windows.Forms;
    using Resources;

    /// <summary>
    /// Simple utility class used for conducting user communications around and facilitating with the use of loken files.
    /// </summary>
    public static class LokenFileUtility
    {
        /// <summary>
        /// Retrieve the file path name from the user initiated open file dialog.
        /// </summary>
        /// <param name="intialDirectory">The initial directory to open the file system dialog in.</param>
        /// <returns>A string value representing the file path to a selected loken file.</returns>
        public static string GetLokenFileName(string intialDirectory)
        {
            // CheckFileExists makes the dialog itself refuse names that do not exist.
            var openLokenFile = new OpenFileDialog
            {
                CheckFileExists = true,
                CheckPathExists = true,
                InitialDirectory = intialDirectory,
                Filter = string.Format("Licence file (*.{0})|*.{0}|All files (*.*)|*.*", Constants.ActivationConfirmationWizard_ByPhone_LicenceFileExtension),
                FilterIndex = 1
            };

            // Cancel gives an empty string, never null.
            return openLokenFile.ShowDialog() == DialogResult.OK ? openLokenFile.FileName : string.Empty;
        }
    }
}
