/*
 * Collects descriptive metadata from a connection the caller has already opened and returns it as
 * a string dictionary. Three queries run in sequence on that connection: the company name, the
 * highest schema-version row, and the licence fields. The schema major version decides where the
 * product version comes from. Numbers are formatted with the invariant culture so the values do
 * not depend on the machine's locale.
 */
using VALNEVIK.Huxley.Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;

namespace VALNEVIK.Huxley.UI.Framework.Utilities.FileMetadata
{
	public class FileMetadataProvider:IFileMetadataProvider
	{
		/// <summary>
		/// {0} is filled with a column list. Ordering by major then minor descending makes TOP (1)
		/// return the highest version; for example, rows (102,5) and (103,1) give 103.1.
		/// </summary>
		private const string QuerySeed = @"SELECT TOP (1) {0} FROM DbVersionInfo ORDER BY SchemaMajorVersion DESC,SchemaMinorVersion DESC";

		public IDictionary<string, string> GetFileMetaData(DbConnection connection)
		{
			string companyName;
			using (var command = connection.CreateCommand())
			{
				command.CommandText = @"SELECT CompanyName FROM CompanyInfo";
				companyName = (string)command.ExecuteScalar();
			}

			var schemaMajorVersion = -1;
			var schemaMinorVersion = -1;
			using (var command = connection.CreateCommand())
			{
				command.CommandText = string.Format(FileMetadataProvider.QuerySeed, "SchemaMajorVersion, SchemaMinorVersion");
				using (var reader = command.ExecuteReader())
				{
					reader.Read();
					schemaMajorVersion = reader.GetInt32(0);
					schemaMinorVersion = reader.GetInt32(1);
				}
			}
			var schemaVersion = new Version(schemaMajorVersion, schemaMinorVersion);
			
			// The ?? binds only to the lookup branch. Below 103 the version is mapped from the
			// schema version, falling back to 0.0 when the mapping has none. At 103 or above it is
			// read from the file.
			var productVersion = schemaMajorVersion >= 103 ? GetProductVersionFromDataFile(connection) 
				: DatabaseSchemaVersion.ProductVersionFromSchemaVersion(schemaVersion) ?? new Version(0, 0);
			

			using (var command = connection.CreateCommand())
			{
				command.CommandText = "SELECT ComplianceRegion, ProductCode, SerialNumber, IsEducation FROM Licence";

				using (var reader = command.ExecuteReader())
				{
					reader.Read();
					var complianceRegion = reader.GetInt32(0);
					var productCode = reader.GetInt32(1);
					var serialNumber = reader.IsDBNull(2) ? "" : reader.GetString(2);
					var isEducation = reader.GetBoolean(3);

					// FileMetadataService adds a SchemaVersion entry to this dictionary
					// afterwards, so that key must not appear here.
					return new Dictionary<string, string>
					{
						{"CompanyName", companyName},
						{"ProductCode", productCode.ToString(CultureInfo.InvariantCulture)},
						{"MajorVersion", productVersion.Major.ToString(CultureInfo.InvariantCulture)},
						{"MinorVersion", productVersion.Minor.ToString(CultureInfo.InvariantCulture)},
						{"SerialNumber", serialNumber},
						{"ComplianceRegion", complianceRegion.ToString(CultureInfo.InvariantCulture)},
						{"IsEducation", isEducation.ToString(CultureInfo.InvariantCulture)}
					};
				}
			}
		}

		private static Version GetProductVersionFromDataFile(IDbConnection connection)
		{
			using (var command = connection.CreateCommand())
			{
				command.CommandText = string.Format(FileMetadataProvider.QuerySeed, "ProductVersion");
				using (var reader = command.ExecuteReader())
				{
					reader.Read();
					// Version.Parse throws unless the stored text has two to four numeric parts.
					return Version.Parse(reader.GetString(0));
				}
			}
		}
	}
}
