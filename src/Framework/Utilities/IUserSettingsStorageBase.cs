/*
 * Holds a list of settings items that can be saved to and loaded from a file at an absolute path.
 */
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
	public interface IUserSettingsStorageBase<TList>
	{
		string SettingsFileAbsolutePath { get; }

		List<TList> Items { get; set; }

		void SaveToDisk();

		void LoadFromDisk();
	}
}
