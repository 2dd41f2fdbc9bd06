/*
 * Reads the data-file GUID stored in a company file's Licence table and returns it as a string.
 * The file's existence is checked through an injectable IFileSystem before any connection is made.
 * A connection from DbFileWrapperFactory is then opened, queried once and disposed.
 */
using AR.Common.Database;
using VALNEVIK.Huxley.Utilities.FileSystem;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;
using System;
using System.Data.Common;


namespace VALNEVIK.Huxley.UI.Framework.Utilities.FileMetadata
{
    public class CompanyFileOperations
    {
        private static readonly ILogger _log = LogManager.GetCurrentClassLogger();

        private const string GetDataFileIdSql = "SELECT DataFileGuid FROM Licence";

        public static string GetDataFileGuid(string filePath, bool sqlExpressAllowed, IFileSystem fileSystem = null)
        {
            // With no IFileSystem supplied, the concrete FileSystem performs the existence check;
            // a supplied one replaces it.
            var fileSystemProxy = fileSystem ?? new VALNEVIK.Huxley.Utilities.FileSystem.FileSystem();
            if (!fileSystemProxy.Exist(filePath))
            {
                throw new System.IO.FileNotFoundException("Specified file not found", filePath);
            }

            var dbFileWrapper = DbFileWrapperFactory.CreateDbFileWrapper(sqlExpressAllowed, filePath);

            using (var connection = dbFileWrapper.GetDbConnection())
            {
                connection.Open();

                using (var command = connection.CreateCommand())
                {
                    command.CommandText = GetDataFileIdSql;
                    // ExecuteScalar returns the first column of the first row, so only the first
                    // Licence row counts; with no rows it returns null.
                    var result = command.ExecuteScalar();

                    if (result == null)
                    {
                        _log.Error("Failed to retrieve Licence from companyFile: {0}", filePath);
                        // An empty Licence table is logged and reported as Guid.Empty in string
                        // form instead of throwing.
                        return Guid.Empty.ToString();
                    }

                    return result.ToString();
                }
            }
        }
    }
}
