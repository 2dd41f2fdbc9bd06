/*
 * Ties one component to its skin. Connect stores the component, subscribes to skin changes,
 * creates and applies a skin from the factory, then calls the RegisterBehaviors hook. Each skin
 * change recreates and reapplies the skin, and the component's Disposed event removes the
 * subscription.
 */
using System;
using System.ComponentModel;

namespace VALNEVIK.Huxley.UI.Framework.StyleBehavior
{
    using EventArgs = System.EventArgs;
    using Skin;

    public class BaseComponentBehavior<TComponent> : IComponentBehavior<TComponent> where TComponent : Component
    {
        protected ISkinManager SkinManager { get; }

        protected ISkinFactory SkinFactory { get; }

        protected TComponent Parent { get; set; }

        protected IComponentSkin<TComponent> ComponentSkin { get; set; }

        public BaseComponentBehavior(ISkinManager skinManager, ISkinFactory skinFactory)
        {
            SkinManager = skinManager;
            SkinFactory = skinFactory;
        }

        public virtual void Connect(TComponent component)
        {
            Parent = component;

            // The skin manager's event keeps a reference to this behaviour until the Disposed
            // handler unsubscribes it. Each further Connect call adds another handler.
            SkinManager.SkinChanged += OnHuxleySkinManagerSkinChanged;
            Parent.Disposed += OnComponentDisposed;

            ComponentSkin = SkinFactory.CreateSkin<TComponent>(component);
            ComponentSkin.Apply(component);
            RegisterBehaviors();
        }

        protected virtual void ApplySkin()
        {
            // A fresh skin is requested from the factory on every skin change, replacing the one
            // stored by Connect.
            ComponentSkin = SkinFactory.CreateSkin<TComponent>(Parent);
            ComponentSkin.Apply(Parent);
        }

        protected virtual void RegisterBehaviors()
        {
        }

        private void OnComponentDisposed(object sender, EventArgs e)
        {
            SkinManager.SkinChanged -= OnHuxleySkinManagerSkinChanged;
        }

        private void OnHuxleySkinManagerSkinChanged(object sender, EventArgs e)
        {
            ApplySkin();
        }
    }
}
