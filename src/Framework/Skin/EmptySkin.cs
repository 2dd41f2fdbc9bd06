/*
 * A skin whose three overrides do nothing, so a component keeps its current look, although the
 * base constructor still creates a descriptor.
 */
using System.ComponentModel;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    public class EmptySkin<TComponent> : BaseComponentSkin<TComponent> where TComponent : Component
    {
        public EmptySkin(ISkinManager skinManager) : base(skinManager)
        {
        }

        public override void Apply(TComponent component)
        {
        }

        public override void Update(TComponent component)
        {
        }

        public override void Update(TComponent component, object arg)
        {
        }
    }
}
