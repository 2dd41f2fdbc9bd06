/*
 * Outcome kinds of a browser page, with Ok as the default zero value.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
	public enum BrowserPageResultType
	{
		Ok,
		Error,
		Cancel
	}
}
