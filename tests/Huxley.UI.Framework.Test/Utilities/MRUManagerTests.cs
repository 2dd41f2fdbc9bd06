/*
 * Tests MRUManager, the list of recent company files kept in a per-user settings file that
 * SettingsFileGuard puts back afterwards. The list keeps only the newest entries and can have
 * entries removed or renamed, and a new MRUManager reads back what was saved. Files on the local
 * machine are left out, and adding a name again moves it to the top.
 */
using System.Linq;
using System.Net;
using System.Reflection;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.Utilities
{
    public class MRUManagerTests
    {
        /// <summary>
        /// Builds names such as "srv1:6962*Data\Co1.myox", one distinct server and file per i.
        /// </summary>
        private static CompanyFileInformation File(int i) => new CompanyFileInformation { CompanyFileName = $"srv{i}:6962*Data\\Co{i}.myox" };

        [Fact]
        public void AddRemoveRename_KeepsNewestTenAcrossInstances()
        {
            var mru = new MRUManager(false);
            using (new SettingsFileGuard(mru.SettingsFileAbsolutePath))
            {
                // Twelve adds keep only the newest ten, Co3 to Co12, with the newest first.
                for (var i = 1; i <= 12; i++)
                    mru.Add(File(i));
                mru.Remove(File(11));
                // The rename keeps Co10's place, so the order becomes 12, Renamed, 9, ... 3: nine
                // names after Co11 is removed.
                mru.UpdateCompanyFileName(File(10).CompanyFileName, "srvX:6962*Data\\Renamed.myox");

                // A fresh MRUManager sees these changes, so they were saved to the settings file.
                var names = new MRUManager().GetList().Select(f => f.CompanyFileName).ToList();

                Assert.Equal(new[] { File(12).CompanyFileName, "srvX:6962*Data\\Renamed.myox", File(9).CompanyFileName }, names.Take(3));
                Assert.Equal(File(3).CompanyFileName, names.Last());
                Assert.Equal(9, names.Count);
            }
        }

        [Fact]
        public void Add_SkipsLocalLibraryFilesAndMovesARepeatToTheTop()
        {
            var mru = new MRUManager(false);
            // This computer's own LAN address, as the name lookup of the host gives it.
            var addresses = typeof(ClientNetworkHelper).GetField("_myAddresses", BindingFlags.NonPublic | BindingFlags.Static);
            addresses.SetValue(null, new[] { IPAddress.Parse("192.0.2.10") });
            try
            {
                using (new SettingsFileGuard(mru.SettingsFileAbsolutePath))
                {
                    mru.Add(File(1));
                    mru.Add(File(2));
                    // Both this entry and the next are on the local machine, by name or by the
                    // injected address, so the list skips them.
                    mru.Add(new CompanyFileInformation { CompanyFileName = "localhost:6962*Data\\Mine.myox" });
                    mru.Add(new CompanyFileInformation { CompanyFileName = "192.0.2.10:6962*Data\\Mine.myox" });
                    // The upper-case name replaces the matching Co1 entry, keeps its new casing
                    // and moves to the top rather than adding a third entry.
                    mru.Add(new CompanyFileInformation { CompanyFileName = File(1).CompanyFileName.ToUpper() });

                    Assert.Equal(new[] { File(1).CompanyFileName.ToUpper(), File(2).CompanyFileName }, mru.GetList().Select(f => f.CompanyFileName));
                }
            }
            finally
            {
                // Clears the injected address in finally, so a failing assertion still resets the
                // static field.
                addresses.SetValue(null, null);
            }
        }
    }
}
