/*
 * Contract for a behavior that attaches itself to a given component through Connect.
 */
using System.ComponentModel;

namespace VALNEVIK.Huxley.UI.Framework.StyleBehavior
{
	public interface IComponentBehavior<TComponent> where TComponent : Component
	{
		void Connect(TComponent component);
	}
}
