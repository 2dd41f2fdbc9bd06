 /*
  * Applies a skin to a component and later updates it, optionally with an extra argument.
  */
 using System.ComponentModel ;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    public interface IComponentSkin<TComponent> where TComponent: Component
    {
        void Apply(TComponent component);
        void Update(TComponent component);
        void Update(TComponent component, object argument);
    }

}
