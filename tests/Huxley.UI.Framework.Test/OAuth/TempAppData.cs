using System;
using System.IO;
using VALNEVIK.Huxley.Utilities.Encryption;

namespace VALNEVIK.Huxley.UI.Framework.Test.OAuth
{
    /// <summary>
    /// Points the user's application data folder (XDG_CONFIG_HOME under Mono) at a temp folder.
    /// </summary>
    internal sealed class TempAppData : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string _old = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        /// <summary>
        /// Mono keeps the key store folder (under the application data folder) that it first uses for
        /// the whole process; it is settled here, so that checking an id token's signature inside a
        /// test does not leave it in the temp folder that the test deletes.
        /// </summary>
        static TempAppData()
        {
            UserBasedEncryption.Protect(string.Empty);
        }

        public TempAppData()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _folder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _old);
            if (Directory.Exists(_folder))
            {
                Directory.Delete(_folder, true);
            }
        }
    }
}
