using System;

namespace VALNEVIK.Huxley.UI.Framework.Utilities.EventPublisher
{
    public interface IEventPublisher : IDisposable
    {
        /// <summary>
        /// Publishes an event
        /// </summary>
        void Publish<TEvent>(TEvent sampleEvent);

        /// <summary>
        /// Gets an event Observable.
        /// </summary>
        IObservable<TEvent> GetEvent<TEvent>();
    }
}
