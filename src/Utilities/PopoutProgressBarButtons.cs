/*
 * Buttons a pop-out progress bar can show; Cancel is the only member.
 */
namespace VALNEVIK.Huxley.UI.Utilities
{
	public enum PopoutProgressBarButtons
	{
		Cancel
	}
}
