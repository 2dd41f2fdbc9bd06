/*
 * Keeps a most-recently-used list of company file entries, stored through the base settings
 * storage under "mruList_" plus ListName. Add puts an entry at the front, drops an older entry
 * with the same name (compared case-insensitively), trims the list to Limit and saves. Remove and
 * UpdateCompanyFileName edit the entries in place. A static instance is shared through
 * GetInstance, and the application reference is static, so all instances see the last one set.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.Utilities.Context;

namespace VALNEVIK.Huxley.UI.Framework
{
    public class MRUManager : UserSettingsStorageBase<CompanyFileInformation>, IMRUManager
    {
        /// <summary>
        /// Shared by all instances. It is set by GetInstance(application), and by the constructor
        /// only when that is given a non-null application.
        /// </summary>
        private static IUIApplication _application;

        private readonly IMyLocalLibraryPathHelper _myLocalLibraryPathHelper;

        public static string ListName = "CompanyFileInformation";
        public static int Limit = 10;

        /// <summary>
        /// Static initializers run in textual order, so ListName is already set when this instance
        /// builds its file name. Placed above ListName, the name would be built from a null
        /// ListName.
        /// </summary>
        private static readonly MRUManager Instance = new MRUManager();

        public MRUManager(bool loadFromDisk = true, IUIApplication application = null, IMyLocalLibraryPathHelper myLocalLibraryPathHelper = null) : base(MRUFileName, loadFromDisk)
        {
            if (application != null)
            {
                _application = application;
            }

            _myLocalLibraryPathHelper = myLocalLibraryPathHelper ?? new MyLocalLibraryPathHelper();
        }

        public static MRUManager GetInstance()
        {
            return Instance;
        }

        public static MRUManager GetInstance(IUIApplication application)
        {
            _application = application;
            return Instance;
        }

        private static string MRUFileName
        {
            get { return string.Format("mruList_{0}", ListName); }
        }

        public List<CompanyFileInformation> GetList()
        {
            return Items;
        }

        public void Add(CompanyFileInformation newcompanyFileInfo)
        {
            #region Validations
            // Local library files are not recorded, and nothing is saved for them.
            if (CompanyFileConstants.IsLocalLibraryFile(newcompanyFileInfo.CompanyFileName))
                return;

            #endregion

            var newFilename = newcompanyFileInfo.CompanyFileName;
            // For a local-access file inside the library, this drops network-mode library entries
            // that end with the same relative path. For example, relative path "A.dat" yields
            // "*\A.DAT", and "Books\A.dat" yields "*BOOKS\A.DAT".
            if (CompanyFileConstants.IsLocalAccessModeFile(newFilename)
                && _myLocalLibraryPathHelper.IsFileInLibrary(newFilename))
            {
                var relativeFilePath = _myLocalLibraryPathHelper.GetRelativePath(newFilename).TrimStart('\\');
                // Builds a pattern such as "*FOLDER\FILE" or "*\FILE". A leading backslash is
                // added only when the relative path has no folder part. The pattern is used with
                // EndsWith, so the "*" stays literal.
                var mruPartialName = $"*{(relativeFilePath.IndexOf('\\') > 0 ? "" : "\\")}{relativeFilePath}".ToUpper();
                Items.Where(item => item.CompanyFileName.ToUpper().EndsWith(mruPartialName) && CompanyFileConstants.IsNetworkModeFile(item.CompanyFileName) && item.CompanyFileName.IsLocalLibraryFile())
                    .ToList().ForEach(item => Items.Remove(item));
            }

            var newFilenameUpper = newcompanyFileInfo.CompanyFileName.ToUpper();
            var oldcompanyFileInfo = Items.FirstOrDefault(item => item.CompanyFileName.ToUpper() == newFilenameUpper);
            if (oldcompanyFileInfo != null)
            {
                Items.Remove(oldcompanyFileInfo);
            }
            // The newest entry goes to index 0, so trimming from the end drops the oldest entries.
            Items.Insert(0, newcompanyFileInfo);
            RemoveExtraItems();
            SaveToDisk();
        }

        public void Remove(CompanyFileInformation oldcompanyFileInfo)
        {
            var oldFilename = oldcompanyFileInfo.CompanyFileName;
            var fileInfo = Items.FirstOrDefault(item => item.CompanyFileName.ToUpper() == oldFilename.ToUpper());
            if (fileInfo != null)
            {
                Items.Remove(fileInfo);
            }
            // Saves even when no entry matched.
            SaveToDisk();
        }

        public void UpdateCompanyFileName(string oldCompanyFileName, string companyFileName)
        {
            // Only the first case-insensitive match is renamed, and disk is written only when a
            // match is found.
            var companyFileInfo = Items.FirstOrDefault(item => item.CompanyFileName.ToUpper() == oldCompanyFileName.ToUpper());
            if (companyFileInfo != null)
            {
                companyFileInfo.CompanyFileName = companyFileName;
                SaveToDisk();
            }
        }

        private void RemoveExtraItems()
        {
            if (Items.Count > Limit)
            {
                // Removes items from the end down to index Limit. With Limit 10 and 12 items,
                // indices 11 and 10 are removed.
                for (var i = Items.Count - 1; i >= Limit; i--)
                {
                    Items.RemoveAt(i);
                }
            }
        }
    }
}
