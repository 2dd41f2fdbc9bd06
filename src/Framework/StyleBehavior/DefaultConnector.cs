/*
 * Holds a behaviour and its component until Connect passes the component to the behaviour. It
 * drops both when disposed, or when the component itself is disposed.
 */
using System;
using System.ComponentModel;

namespace VALNEVIK.Huxley.UI.Framework.StyleBehavior
{
    using EventArgs = System.EventArgs;
    public class DefaultConnector<TComponent> : IConnector where TComponent : Component
    {
        private TComponent _component;

        private IComponentBehavior<TComponent> _behaviour;

        private bool _disposed;


        /// <summary>
        /// With a null component nothing is subscribed, and Connect still passes null to the
        /// behaviour.
        /// </summary>
        public DefaultConnector(IComponentBehavior<TComponent> behaviour, TComponent component)
        {
            _behaviour = behaviour;
            _component = component;

            if (_component != null)
            {
                _component.Disposed += OnComponentDisposed;
            }
        }

        public void Connect()
        {
            if (_disposed)
            {
                return;
            }

            _behaviour?.Connect(_component);
        }

        private void OnComponentDisposed(object sender, EventArgs e)
        {
            Dispose();
        }

        /// <summary>
        /// Repeated calls return at once, and once the references are cleared Connect does nothing.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            if (_component != null)
            {
                _component.Disposed -= OnComponentDisposed;
                _component = null;
            }

            _behaviour = null;
        }
    }
}
