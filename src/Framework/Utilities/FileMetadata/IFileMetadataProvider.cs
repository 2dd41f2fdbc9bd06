/*
 * Reads a file's metadata as string key-value pairs through a database connection the caller
 * supplies.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace VALNEVIK.Huxley.UI.Framework.Utilities.FileMetadata
{
    public interface IFileMetadataProvider
    {
        IDictionary<string, string> GetFileMetaData(DbConnection connection);
    }
}
