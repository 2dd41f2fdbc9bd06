/*
 * Button sets for the message box; their explicit values 0 to 5 stay fixed even if members are
 * reordered.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities.XMessageBox
{
	public enum MessageButtons
	{
		OK = 0,
		OKCancel = 1,
		YesNo = 2,
		RetryCancel = 3,
		YesNoCancel = 4,
        OKIgnoreCancel = 5
	}
}
