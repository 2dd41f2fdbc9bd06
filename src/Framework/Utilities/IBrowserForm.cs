/*
 * Shows a browser window with a caption, client size and start URL, and returns the page result.
 */
using System.Drawing;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
	public interface IBrowserForm
	{
		BrowserPageResult Show(string titleCaption, Size clientSize, string initialUrl);
	}
}
