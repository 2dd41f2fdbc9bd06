using System.Data.Common;
using System.Data.SqlClient;

namespace AR.Common.Database
{
    /// <summary>
    /// Connections to a company file, a SQL Server database file attached on demand to the
    /// current user's LocalDB instance, or to the local SQL Express instance when that is allowed.
    /// </summary>
    public class DbFileWrapper
    {
        private const string LocalDbInstance = @"(LocalDB)\MSSQLLocalDB";
        private const string SqlExpressInstance = @".\SQLEXPRESS";

        private readonly bool _sqlExpressAllowed;
        private readonly string _path;

        public DbFileWrapper(bool sqlExpressAllowed, string path)
        {
            _sqlExpressAllowed = sqlExpressAllowed;
            _path = path;
        }

        public DbConnection GetDbConnection()
        {
            return new SqlConnection(BuildConnectionString(ApplicationIntent.ReadWrite));
        }

        public DbConnection GetReadOnlyDbConnection()
        {
            return new SqlConnection(BuildConnectionString(ApplicationIntent.ReadOnly));
        }

        private string BuildConnectionString(ApplicationIntent intent)
        {
            return new SqlConnectionStringBuilder
            {
                DataSource = _sqlExpressAllowed ? SqlExpressInstance : LocalDbInstance,
                AttachDBFilename = _path,
                IntegratedSecurity = true,
                ApplicationIntent = intent
            }.ConnectionString;
        }
    }
}
