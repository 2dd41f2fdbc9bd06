/*
 * Tests that ValnevikUserStorage saves, reloads and deletes the stored sign-in details in a
 * per-user settings file, which SettingsFileGuard puts back afterwards.
 */
using System.IO;
using Xunit;

namespace VALNEVIK.Huxley.UI.Framework.Test.Utilities
{
    public class ValnevikUserStorageTests
    {
        /// <summary>
        /// Gives a second instance, separate from the shared Current, standing for a later run of
        /// the program.
        /// </summary>
        private class Restarted : ValnevikUserStorage { }

        [Fact]
        public void SaveReloadDelete_KeepsCredentialsWithTheirPasswordProtected()
        {
            var storage = ValnevikUserStorage.Current;
            using (new SettingsFileGuard(storage.SettingsFileAbsolutePath))
            {
                storage.UserName = "jordan@example.com";
                storage.Password = "S3cret-pass";
                storage.RememberMe = true;
                storage.Save();
                // The saved text must not contain the password as typed.
                Assert.DoesNotContain("S3cret-pass", File.ReadAllText(storage.SettingsFileAbsolutePath));

                storage.Reload();
                // After Reload, OriginalUserName equals the saved UserName.
                Assert.Equal(("jordan@example.com", "S3cret-pass", true, "jordan@example.com"),
                    (storage.UserName, storage.Password, storage.RememberMe, storage.OriginalUserName));

                // The next start of the program reads the saved file, and the user unticks remember-me.
                var restarted = new Restarted();
                restarted.RememberMe = false;
                // Current only sees this save from the other instance after the Reload below.
                restarted.Save();
                storage.Reload();
                Assert.False(storage.RememberMe);

                // After Delete, Reload finds no user name or password.
                storage.Delete();
                storage.Reload();
                Assert.Null(storage.UserName);
                Assert.Null(storage.Password);
            }
        }

        [Fact]
        public void Reload_GivesAnEmptyPasswordWhenItCannotBeDecrypted()
        {
            var storage = ValnevikUserStorage.Current;
            using (new SettingsFileGuard(storage.SettingsFileAbsolutePath))
            {
                storage.Items.Clear();
                // Three bytes that cannot be decrypted stand where the stored password is
                // expected, so Reload must give "" for the password while still reading the user
                // name.
                storage.Items.AddRange(new object[] { true, "jordan", new byte[] { 1, 2, 3 } });
                storage.SaveToDisk();

                storage.Reload();

                Assert.Equal("jordan", storage.UserName);
                Assert.Equal("", storage.Password);
                storage.Delete();
            }
        }
    }
}
