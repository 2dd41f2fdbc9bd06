namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    public interface IMyLocalLibraryPathHelper
    {
        /// <summary>
        /// Returns the local Library root path for the current user
        /// </summary>
        string GetLocalLibraryRoot();
        
        /// <summary>
        /// Returns true if the file path is part of the local library
        /// </summary>
        bool IsFileInLibrary(string filePath);

        /// <summary>
        /// Returns the file path relative to the local library (if the file is in the local library).
        /// </summary>
        string GetRelativePath(string filePath);
    }
}
