/*
 * Disposable timer contract with an interval, Start and Stop, and a Tick event.
 */
using System;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
	public interface IWinFormsTimer : IDisposable
	{
		int Interval { get; set; }

		event EventHandler Tick;

		void Start();

		void Stop();
	}
}
