/*
 * Base for skins that style one component type through a style descriptor built once per skin
 * instance. Apply passes true, and the Update overloads pass false or a caller-supplied argument.
 * Palette and font are read from the skin manager on each access.
 */
using System.ComponentModel;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    public abstract class BaseComponentSkin<TComponent> : IComponentSkin<TComponent> where TComponent : Component
    {
        protected ISkinManager SkinManager { get; }

        protected IStyleDescriptor<TComponent> Descriptor { get; }

        protected BaseComponentSkin(ISkinManager skinManager)
        {
            SkinManager = skinManager;
            // CreateDescriptor is virtual and runs inside this constructor, before a subclass
            // constructor body, so an override cannot rely on fields that body sets.
            Descriptor = CreateDescriptor();
        }

        public virtual void Apply(TComponent component)
        {
            Descriptor.Apply(component, true);
        }

        public virtual void Update(TComponent component)
        {
            Descriptor.Apply(component, false);
        }

        public virtual void Update(TComponent component, object arg)
        {
            Descriptor.Apply(component, arg);
        }

        protected virtual IStyleDescriptor<TComponent> CreateDescriptor()
        {
            return new StyleDescriptor<TComponent>();
        }

        protected ISkinPalette SkinPalette => SkinManager.SkinPalette;

        protected ISkinFont SkinFont => SkinManager.SkinFont;
    }
}
