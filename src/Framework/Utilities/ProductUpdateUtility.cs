/*
 * Checking for updates only opens the latest-version web page in a browser and always returns
 * true.
 */
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.Utilities.Update;
using VALNEVIK.Huxley.Utilities.Win32;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
	public class ProductUpdateUtility : IProductUpdateUtility
	{
		public bool CheckForUpdates()
		{
			Win32Wrapper.LaunchWebBrowser(Constants.ProductUpdate_GetTheLatestVersion_Website);
				
			return true;
		}
	}
}
