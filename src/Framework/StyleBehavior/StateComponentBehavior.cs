/*
 * A behaviour that saves component values before the first skin is applied. When the skin manager
 * is on the Controls skin, it writes them back before that skin is applied.
 */
using System.ComponentModel;

namespace VALNEVIK.Huxley.UI.Framework.StyleBehavior
{
    using Skin;

    public class StateComponentBehavior<TComponent> : BaseComponentBehavior<TComponent> where TComponent : Component
    {
        protected ComponentState<TComponent> State { get; private set; }

        public StateComponentBehavior(ISkinManager skinManager,
            ISkinFactory skinFactory)
            : base(skinManager, skinFactory)
        {
        }

        public override void Connect(TComponent component)
        {
            // State is created and filled before base.Connect applies the skin, so the snapshot
            // holds the component's unskinned values.
            State = new ComponentState<TComponent>(component);
            Backup(component);
            base.Connect(component);
        }

        protected override void ApplySkin()
        {
            if (SkinManager.CurrentSkin == HuxleySkin.Controls)
            {
                Restore();
            }

            base.ApplySkin();
        }
        
        protected virtual void Backup(TComponent component)
        {
            Store(State);
        }

        protected virtual void Restore()
        {
            foreach (var record in State)
            {
                // Values are written back in the order they were stored, onto the component
                // recorded by Connect.
                record.Set(Parent, record.Value);
            }
        }

        /// <summary>
        /// Subclasses list the values to keep here through state.Store. The default stores nothing,
        /// so Restore then writes nothing.
        /// </summary>
        protected virtual void Store(ComponentState<TComponent> state)
        {
        }
    }
}
