using System;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.Huxley.Utilities
{
    /// <summary>
    /// Company files before schema 103 do not store the product version that wrote them; it is
    /// found from the release that brought in their schema version.
    /// </summary>
    public static class DatabaseSchemaVersion
    {
        /// <summary>
        /// First schema version of each product release, in ascending order. The release history
        /// is not part of this tree: each release adds its line here.
        /// </summary>
        private static readonly List<KeyValuePair<Version, Version>> FirstSchemaOfRelease = new List<KeyValuePair<Version, Version>>();

        /// <summary>
        /// The product version of the latest release whose first schema is not above the given
        /// one; null when the schema is older than every known release.
        /// </summary>
        public static Version ProductVersionFromSchemaVersion(Version schemaVersion)
        {
            return FirstSchemaOfRelease.LastOrDefault(release => release.Key <= schemaVersion).Value;
        }
    }
}
