using VALNEVIK.Huxley.UI.Framework.Exception;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    public interface ITextFileManager
    {
        /// <summary>
        /// Creates and opens a text file for the exception information.
        /// </summary>
        /// <param name="generalException">General exception data.</param>
        void CreateAndOpen(GeneralException generalException);
    }

}
