using System;
using System.IO;

namespace VALNEVIK.Huxley.UI.Framework.Test.OAuth
{
    /// <summary>
    /// Points the user's application data folder (XDG_CONFIG_HOME under Mono) at a temp folder.
    /// </summary>
    internal sealed class TempAppData : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string _old = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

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
