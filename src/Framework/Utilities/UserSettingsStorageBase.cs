using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using VALNEVIK.Huxley.Utilities.FileSystem;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// A list kept in an XML file of the user's product folder. Each item is written with its
    /// type, so a list of objects reads back as the same bool, string, byte[] ... values.
    /// </summary>
    public abstract class UserSettingsStorageBase<TList> : IUserSettingsStorageBase<TList>
    {
        private readonly string _fileName;

        protected UserSettingsStorageBase(string fileName, bool loadFromDisk)
        {
            _fileName = fileName;
            Items = new List<TList>();
            if (loadFromDisk)
            {
                LoadFromDisk();
            }
        }

        public string SettingsFileAbsolutePath => Path.Combine(PathUtils.GetUserAppDataProductBaseFolder(false), _fileName + ".xml");

        public List<TList> Items { get; set; }

        public void SaveToDisk()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFileAbsolutePath));
            using (var stream = File.Create(SettingsFileAbsolutePath))
            {
                new DataContractSerializer(typeof(List<TList>)).WriteObject(stream, Items);
            }
        }

        /// <summary>
        /// A missing or unreadable file gives an empty list.
        /// </summary>
        public void LoadFromDisk()
        {
            Items = new List<TList>();
            if (!File.Exists(SettingsFileAbsolutePath))
            {
                return;
            }
            using (var stream = File.OpenRead(SettingsFileAbsolutePath))
            {
                try
                {
                    Items = (List<TList>) new DataContractSerializer(typeof(List<TList>)).ReadObject(stream);
                }
                catch (SerializationException)
                {
                }
            }
        }
    }
}
