/*
 * Remembers each form's size, position and window state per user between runs, keyed by a name
 * that defaults to the form's Name. FormMemoryApplicationSettings holds one serializable
 * dictionary per kind of value. SaveFormSettings fills them from a form and persists them, and
 * RetrieveFormSettings reads them back onto a form; the start position only takes effect if it
 * runs before the form is shown. Every call works on a fresh settings instance, so the only shared
 * state is the persisted user settings.
 */
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// Application settings class for the form memory.
    /// </summary>
    public sealed class FormMemoryApplicationSettings : ApplicationSettingsBase
    {
        [UserScopedSetting()]
        public SerializableDictionary<string, Point> Locations
        {
            get
            {

                // A setting that was never saved reads as null, so an empty dictionary is stored
                // in its place and callers can index it without a null check.
                if (this["Locations"] == null)
                {
                    this["Locations"] = new SerializableDictionary<string, Point>();
                }
                return (SerializableDictionary<string, Point>)this["Locations"];
            }
            set { this["Locations"] = value; }
        }

        [UserScopedSetting()]
        public SerializableDictionary<string, Size> Sizes
        {
            get
            {
                if (this["Sizes"] == null)
                {
                    this["Sizes"] = new SerializableDictionary<string, Size>();
                }
                return (SerializableDictionary<string, Size>)this["Sizes"];
            }
            set { this["Sizes"] = value; }
        }

        [UserScopedSetting()]
        public SerializableDictionary<string, FormWindowState> WindowStates
        {
            get
            {
                if (this["WindowStates"] == null)
                {
                    this["WindowStates"] = new SerializableDictionary<string, FormWindowState>();
                }
                return (SerializableDictionary<string, FormWindowState>)this["WindowStates"];
            }
            set { this["WindowStates"] = value; }
        }

        [UserScopedSetting()]
        public SerializableDictionary<string, object> MiscSettings
        {
            get
            {
                if (this["MiscSettings"] == null)
                {
                    this["MiscSettings"] = new SerializableDictionary<string, object>();
                }
                return (SerializableDictionary<string, object>)this["MiscSettings"];
            }
            set { this["MiscSettings"] = value; }
        }
    }

    public class FormMemorySettingsHelper
    {
        /// <summary>
        /// Only static members are used; the private constructor stops instances being made.
        /// </summary>
        private FormMemorySettingsHelper()
        {
        }

        public static void SaveFormSettings(Form frm, string name)
        {
            var settings = new FormMemoryApplicationSettings();
            // Indexer assignment adds or overwrites, so saving twice under one name keeps the
            // latest values.
            settings.WindowStates[name] = frm.WindowState;
            // Need to alter the real bounds, not the RestoreBounds when the form is maximized or minimized
            if (frm.WindowState == FormWindowState.Normal)
            {
                settings.Sizes[name] = frm.Size;
                settings.Locations[name] = frm.Location;
            }
            else
            {
                // RestoreBounds holds the normal-state size and position, so a maximized or
                // minimized form saves the bounds it returns to rather than the screen-filling or
                // iconic ones.
                settings.Sizes[name] = frm.RestoreBounds.Size;
                settings.Locations[name] = frm.RestoreBounds.Location;
            }
            settings.Save();
        }
        public static void SaveFormSettings(Form frm)
        {
            SaveFormSettings(frm,frm.Name);
        }

        public static void RetrieveFormSettings
        (Form frm,
            bool retrieveState, string name)
        {
            var settings = new FormMemoryApplicationSettings();
            if (settings.Sizes.ContainsKey(name))
            {
                frm.Size = settings.Sizes[name];
            }
            if (settings.Locations.ContainsKey(name))
            {
                // When frm.Modal is true the form is centred on its parent instead of reusing the
                // saved location; the saved location is applied only otherwise.
                if (frm.Modal)
                {
                    frm.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                }
                else
                {
                    // Location is only honoured at show time when StartPosition is Manual, so that
                    // is set first.
                    frm.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                    frm.Location = settings.Locations[name];
                }
            }
            if (retrieveState && settings.WindowStates.ContainsKey(name))
            {
                // A saved Minimized state reopens as Normal, so the form never comes back hidden
                // in the taskbar.
                if (settings.WindowStates[name] == FormWindowState.Minimized)
                    frm.WindowState = FormWindowState.Normal;
                else
                    frm.WindowState = settings.WindowStates[name];
            }
        }


        public static void RetrieveFormSettings
        (Form frm,
            bool retrieveState)
        {
            RetrieveFormSettings(frm, retrieveState, frm.Name);
        }

        public static void RetrieveFormSettings(Form frm)
        {
            RetrieveFormSettings(frm, false, frm.Name);
        }

        public static void RetrieveFormSettings(Form frm, string name)
        {
            RetrieveFormSettings(frm, false, name);
        }
    }
}
