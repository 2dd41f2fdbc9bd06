using System;

namespace VALNEVIK.Huxley.UI.API.AutoUpdates
{
    /// <summary>
    /// Splits a four-part assembly version into Major, Minor, Patch and Build, where Minor and
    /// Patch share the assembly's minor number.
    /// </summary>
    public class HuxleyVersion
    {
        public readonly int Major;

        /// <summary>
        /// The number ordered by production order. A later Minor is considered newer than an earlier one.
        /// </summary>
        public readonly int Minor;

        /// <summary>
        /// The last two digits of the version's minor number.
        /// </summary>
        public readonly int Patch;

        public readonly int Build;

        /// <summary>
        /// Built from a default System.Version, so all four fields are zero.
        /// </summary>
        public static HuxleyVersion Empty { get; } = new HuxleyVersion(new System.Version(0, 0, 0, 0));

        /// <summary>
        /// Creates a deconstructed version so that it can be compared against others.
        /// </summary>
        /// <param name="version">The version from systems (typically from the assembly)</param>
        public HuxleyVersion(Version version)
        {
            // The last two digits of the assembly minor become Patch and the rest becomes Minor.
            // For example, 1203 gives Minor 12 and Patch 3.
            var minorPatch = version.Minor % 100;

            Major = version.Major;
            Minor = (version.Minor - minorPatch) / 100;
            Patch = minorPatch;
            Build = version.Build;
        }

        /// <summary>
        /// Compares two huxley versions and calculates what kind of change took place to go from other to this.
        /// </summary>
        /// <param name="other">The other version being compared against.</param>
        public VersionChangeType CompareVersion(HuxleyVersion other)
        {
            if (Major != other.Major)
            {
                return Major > other.Major ? VersionChangeType.Major : VersionChangeType.None;
            }

            if (Minor != other.Minor)
            {
                return Minor > other.Minor ? VersionChangeType.Minor : VersionChangeType.None;
            }

            if (Patch != other.Patch)
            {
                return Patch > other.Patch ? VersionChangeType.Patch : VersionChangeType.None;
            }

            if (Build != other.Build)
            {
                return Build > other.Build ? VersionChangeType.Build : VersionChangeType.None;
            }

            return VersionChangeType.None;
        }

        /// <summary>
        /// Build is left out, so two versions that differ only in Build print the same.
        /// </summary>
        public override string ToString()
        {
            return $"{Major}.{Minor}.{Patch}";
        }

        /// <summary>
        /// Version string used in packages.config file. Used when installing an upgrade.
        /// </summary>
        public string PackageVersion
        {
            get
            {
                // Patch is padded to two digits so the assembly minor number is rebuilt. Minor 12
                // and Patch 3 give "12" followed by "03", which is 1203.
                return $"{Major}.{Minor}{Patch:00}.{Build}";
            }
        }

        /// <summary>
        /// Used in the info dialog. It's shown in file properties and comparable to a nuget version.
        /// </summary>
        public string FileVersion
        {
            get
            {
                // Splits Build into its upper and lower four-digit groups. For example, Build
                // 1230045 gives 123 and 45, so the result ends in ".123.45".
                return $"{Major}.{Minor}.{Build / (int)Math.Pow(10, 4) % (int)Math.Pow(10, 4)}.{Build % (int)Math.Pow(10, 4)}";
            }
        }
    }
}
