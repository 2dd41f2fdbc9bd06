/*
 * Outcome of a pop-out progress bar run, either completed or cancelled.
 */
namespace VALNEVIK.Huxley.UI.Utilities
{
	public enum PopoutProgressBarResult
	{
		Completed,
		Cancelled
	}
}
