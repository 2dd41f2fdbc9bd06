/*
 * Creates a DbFileWrapper, passing the SQL Express flag and the company file path through
 * unchanged; LocalDbCompanyFileValidationProvider gets its connection this way.
 */
namespace AR.Common.Database
{
    public static class DbFileWrapperFactory
    {
        public static DbFileWrapper CreateDbFileWrapper(bool sqlExpressAllowed, string path)
        {
            return new DbFileWrapper(sqlExpressAllowed, path);
        }
    }
}
