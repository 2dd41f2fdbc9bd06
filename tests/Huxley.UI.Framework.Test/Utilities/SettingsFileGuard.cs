using System;
using System.IO;

namespace VALNEVIK.Huxley.UI.Framework.Test.Utilities
{
    /// <summary>
    /// Puts a per-user settings file back as it was before the test.
    /// </summary>
    internal sealed class SettingsFileGuard : IDisposable
    {
        private readonly string _path;
        private readonly byte[] _content;

        public SettingsFileGuard(string path)
        {
            _path = path;
            _content = File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        public void Dispose()
        {
            if (_content != null)
                File.WriteAllBytes(_path, _content);
            else
                File.Delete(_path);
        }
    }
}
