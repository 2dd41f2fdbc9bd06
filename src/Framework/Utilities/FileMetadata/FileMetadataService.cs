/*
 * Answers schema-version and metadata questions about a company file, given only its path. Each
 * public method checks that the file exists, opens its own connection using the SQL Express
 * setting chosen at construction, and disposes it before returning. For metadata, the file is
 * validated, its schema major version is read, FileMetadataProviderFactory picks a provider for
 * that version, and the version is appended to the provider's dictionary.
 */
using AR.Common.Database;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;

namespace VALNEVIK.Huxley.UI.Framework.Utilities.FileMetadata
{
	public class FileMetadataService:IFileMetadataService
	{
		private readonly bool _sqlExpressAllowed;
		private static readonly ILogger _log = LogManager.GetCurrentClassLogger();

		public FileMetadataService(bool sqlExpressAllowed = false)
		{
			_sqlExpressAllowed = sqlExpressAllowed;
		}

		public int GetFileDbSchemaVersion(string companyFilePath)
		{
			if (File.Exists(companyFilePath) == false)
			{
				throw new FileNotFoundException();
			}

			// Unlike GetFileMetaData, this path skips validation and uses the ordinary connection
			// even for read-only files.
			var dbFileWrapper = DbFileWrapperFactory.CreateDbFileWrapper(_sqlExpressAllowed, companyFilePath);
			using (var connection = dbFileWrapper.GetDbConnection())
			{
				connection.Open();
				return GetCompanyFileDbSchemaVersion(connection);				
			}
		}

		public IDictionary<string, string> GetFileMetaData(string companyFilePath)
		{
			if (File.Exists(companyFilePath) == false)
			{
				throw new FileNotFoundException();
			}

			using (var connection = OpenConnection(companyFilePath))
			{
				var dbVersion = GetCompanyFileDbSchemaVersion(connection);
				var factory = new FileMetadataProviderFactory();
				var provider = factory.CreateInstance(dbVersion);
				var metadata = provider.GetFileMetaData(connection);
				
				// Add throws if the provider already returned a SchemaVersion key.
				metadata.Add("SchemaVersion", dbVersion.ToString(CultureInfo.InvariantCulture));
				
				return metadata;
			}
		}

		private DbConnection OpenConnection(string companyFilePath)
		{
			LocalDbCompanyFileValidationProvider.ValidateCfConnection(companyFilePath, _sqlExpressAllowed);
			var dbFileWrapper = DbFileWrapperFactory.CreateDbFileWrapper(_sqlExpressAllowed, companyFilePath);
			var fileAttributes = File.GetAttributes(companyFilePath);
			// A file marked read-only on disk is opened through the wrapper's read-only
			// connection.
			var connection = fileAttributes.HasFlag(FileAttributes.ReadOnly)
				? dbFileWrapper.GetReadOnlyDbConnection()
				: dbFileWrapper.GetDbConnection();
			connection.Open();
			return connection;
		}

		private static int GetCompanyFileDbSchemaVersion(DbConnection connection)
		{
			using (var command = connection.CreateCommand())
			{
				// ExecuteScalar takes the first row, so the result is the major version of the row
				// with the highest RecordID. An empty table is logged and yields 0, which the
				// provider factory resolves to its first entry.
				command.CommandText = "Select SchemaMajorVersion from DbVersionInfo order by RecordID desc";
				var result = command.ExecuteScalar();

				if (result == null)
				{
					_log.Error("Failed to get db schema version from company file.");
					return 0;
				}

				return (int)result;
			}
		}
	}
}
