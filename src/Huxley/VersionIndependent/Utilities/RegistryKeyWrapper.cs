using Microsoft.Win32;

namespace VALNEVIK.Huxley.VersionIndependent.Utilities
{
    /// <summary>
    /// Thin wrapper over a registry key for reading values.
    /// </summary>
    public class RegistryKeyWrapper
    {
        private readonly RegistryKey _key;

        public RegistryKeyWrapper(RegistryKey key)
        {
            _key = key;
        }

        /// <summary>
        /// Returns null when the sub key does not exist.
        /// </summary>
        public RegistryKeyWrapper OpenSubKey(string name)
        {
            var subKey = _key.OpenSubKey(name);
            return subKey == null ? null : new RegistryKeyWrapper(subKey);
        }

        public string GetValue(string name, string defaultValue)
        {
            return _key.GetValue(name, defaultValue)?.ToString();
        }
    }
}
