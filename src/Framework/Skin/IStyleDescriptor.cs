/*
 * Applies a style to a component, either with a first-time flag or with an arbitrary argument.
 */
using System.ComponentModel;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
	public interface IStyleDescriptor<TComponent> where TComponent : Component
	{
		void Apply(TComponent component, bool firstTime);

		void Apply(TComponent component, object argument);
	}
}
