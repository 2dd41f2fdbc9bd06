/*
 * Holds remembered login details as a three-item list: the remember-me flag, the user name and the
 * encrypted password, in that order, stored through the base settings storage under
 * "userCredentials". A single lazily created instance loads from disk on construction and unpacks
 * the list into fields. The property setters mark changes, so Save rewrites the list only when
 * something differs. Reload rereads disk and unpacks again, and Delete clears both the fields and
 * the file.
 */
using System;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.Utilities.Encryption;

namespace VALNEVIK.Huxley.UI.Framework
{
    public class ValnevikUserStorage : UserSettingsStorageBase<object>
    {
        private const string FileName = "userCredentials";

        private static readonly Lazy<ValnevikUserStorage> _instance = new Lazy<ValnevikUserStorage>(() => new ValnevikUserStorage());

        private bool _hasChanged;
        private string _userName;
        private string _password;
        private bool _rememberMe;
        private string _originalUserName;

        protected ValnevikUserStorage() : base(FileName, true)
        {
            Refresh();
        }

        public static ValnevikUserStorage Current => _instance.Value;

        private void Refresh()
        {
            _rememberMe = false;
            _userName = null;
            _password = null;
            _originalUserName = null;

            // Fewer than three stored items leave all fields at their cleared defaults.
            if (Items.Count < 3) return;

            _rememberMe = (bool) Items[0];
            _userName = (string) Items[1];
            try
            {
                _password = UserBasedEncryption.Unprotect((byte[]) Items[2]);
            }
            catch (System.Exception)
            {
                // A password that cannot be decrypted loads as an empty string instead of failing
                // the load.
                _password = "";
            }
            _originalUserName = _userName;
        }

        public string UserName
        {
            get { return _userName; }
            set
            {
                if (_userName != value)
                {
                    _userName = value;
                    _hasChanged = true;
                }
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                if (_password != value)
                {
                    _password = value;
                    _hasChanged = true;
                }
            }
        }

        public bool RememberMe
        {
            get { return _rememberMe; }
            set
            {
                // Once true, the flag stays true; setting the same value again does not clear it.
                _hasChanged |= _rememberMe != value;
                _rememberMe = value;
            }
        }

        /// <summary>
        /// The user name as last loaded or saved. It differs from UserName while an edit is
        /// unsaved.
        /// </summary>
        public string OriginalUserName
        {
            get { return _originalUserName; }
        }

        public void Reload()
        {
            LoadFromDisk();
            Refresh();
        }

        public void Save()
        {
            // Writes only after the user name, password or remember-me flag changed. The item order
            // must match what Refresh reads.
            if (!_hasChanged) return;
            
            Items.Clear();
            Items.Add(_rememberMe);
            Items.Add(_userName);
            Items.Add(UserBasedEncryption.Protect(_password));
            _originalUserName = _userName;
            SaveToDisk();
        }

        /// <summary>
        /// Writes the empty list to disk even when nothing was stored.
        /// </summary>
        public void Delete()
        {
            _originalUserName = null;
            _userName = null;
            _password = null;
            _rememberMe = false;
            Items.Clear();
            SaveToDisk();
        }
    }
}
