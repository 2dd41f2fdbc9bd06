/*
 * Contract for an object that can be connected and is also disposable.
 */
using System;

namespace VALNEVIK.Huxley.UI.Framework.StyleBehavior
{
	public interface IConnector : IDisposable
	{
		void Connect();
	}
}
