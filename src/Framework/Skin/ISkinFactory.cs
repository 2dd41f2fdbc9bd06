/*
 * Creates the skin for a given component, typed by that component.
 */
using System.ComponentModel;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    public interface ISkinFactory
    {
        IComponentSkin<TComponent> CreateSkin<TComponent>(TComponent component) where TComponent : Component;
    }
}
