using System.ComponentModel;
using System.Configuration;

namespace VALNEVIK.Huxley.Utilities.Context
{
    /// <summary>
    /// Reads the appSettings of the application's config file.
    /// </summary>
    public class ConfigurationHelper
    {
        public static ConfigurationHelper Instance { get; } = new ConfigurationHelper();

        public T GetAppSetting<T>(string key)
        {
            return GetAppSetting(key, default(T));
        }

        /// <summary>
        /// The setting converted to T (invariant culture), or <paramref name="defaultValue"/> when
        /// the key is absent.
        /// </summary>
        public T GetAppSetting<T>(string key, T defaultValue)
        {
            var value = ConfigurationManager.AppSettings[key];
            return value == null ? defaultValue : (T) TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(value);
        }
    }
}
