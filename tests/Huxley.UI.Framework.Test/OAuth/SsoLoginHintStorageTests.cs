/*
 * Checks that the last login email round-trips through SsoLoginHint.txt in the user's product
 * folder, and that a fresh folder or a stored null reads back as null.
 */
using System.IO;
using VALNEVIK.Huxley.UI.Framework.OAuth;
using VALNEVIK.Huxley.Utilities.FileSystem;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.OAuth
{
    public class SsoLoginHintStorageTests
    {
        [Fact]
        public void LastLoginEmail_IsKeptInTheUsersProductFolder()
        {
            using (new TempAppData())
            {
                // The temp app-data folder starts empty, so nothing is stored yet.
                Assert.Null(SsoLoginHintStorage.GetLastLoginEmail());

                SsoLoginHintStorage.SetLastLoginEmail("alice@example.com");

                Assert.Equal("alice@example.com", SsoLoginHintStorage.GetLastLoginEmail());
                Assert.True(File.Exists(Path.Combine(PathUtils.GetUserAppDataProductBaseFolder(false), "SsoLoginHint.txt")));
            }
        }

        [Fact]
        public void BlankLastLoginEmail_ReadsAsNone()
        {
            using (new TempAppData())
            {
                SsoLoginHintStorage.SetLastLoginEmail("alice@example.com");
                SsoLoginHintStorage.SetLastLoginEmail(null);

                Assert.Null(SsoLoginHintStorage.GetLastLoginEmail());
            }
        }
    }
}
