/*
 * Starts and can cancel a process, reporting progress through a percent-complete event.
 */
namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
	public interface IProgressBarController
	{
		bool IsCancelSupported { get; }

		void StartProcess();

		void CancelProcess();

		event PercentCompletedEventHandler PercentComplete;
	}
}
