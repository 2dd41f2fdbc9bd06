using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Framework.Utilities.FileMetadata
{
    public interface IFileMetadataService
    {
        /*
         * Returns the DB Schema version number of the given file.
         */
        int GetFileDbSchemaVersion(string companyFilePath);


        /*
         * Returns all metadata of the given file.
         */
        IDictionary<string, string> GetFileMetaData(string companyFilePath);
    }
}
