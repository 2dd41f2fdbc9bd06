using System;

namespace VALNEVIK.Huxley.Utilities
{
    /// <summary>
    /// Maps a company file's database schema version to the product version that wrote it, for
    /// files before schema 103 (later files store their product version themselves). The product's
    /// table of those older schema versions is not part of this library, so none is known here
    /// and every schema version gives null ("no mapping").
    /// </summary>
    public static class DatabaseSchemaVersion
    {
        public static Version ProductVersionFromSchemaVersion(Version schemaVersion)
        {
            return null;
        }
    }
}
