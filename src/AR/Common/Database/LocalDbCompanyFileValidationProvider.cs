using System.IO;

namespace AR.Common.Database
{
    public static class LocalDbCompanyFileValidationProvider
    {
        /// <summary>
        /// Throws when the company file is missing or the database server cannot attach and open it.
        /// </summary>
        public static void ValidateCfConnection(string path, bool sqlExpressAllowed)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Company file not found", path);
            }

            using (var connection = DbFileWrapperFactory.CreateDbFileWrapper(sqlExpressAllowed, path).GetReadOnlyDbConnection())
            {
                connection.Open();
            }
        }
    }
}
