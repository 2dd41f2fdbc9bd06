using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace VALNEVIK.Huxley.UI.Framework.Utilities.EventPublisher
{
    /// <summary>
    /// Used to publish events onto the UI. These events can be subscribed to via <see cref="EventSubscriptionManager"/> objects.
    /// 
    /// The idea behind this system is that whenever action happens in the program that other modules may need to know about they simply publish an event, without
    /// worrying about who is going to listen for that event. Likewise, subscribers can be created to listen for events that they are interesting in, and it is
    /// completely transparent as to who it is that published the event.
    /// 
    /// Likewise, publishers of events don't need to worry about what the handlers of their events are doing, and there is no chance of accidental recursion
    /// caused by an event handler triggering a publishing of the event it is handling.
    /// 
    /// It is very important that the event types that are published do not have any references to UI elements, as this can easily lead to memory leaks if handlers
    /// take a weak reference to the UI element in question. Any data that needs to be passed to a handler should be attached to the event, and not via references.
    /// </summary>
    public class EventPublisher : IEventPublisher, IDisposable
    {
        /// <summary>
        /// The Rx subject to publish events and filter for subscribers to filter for their own events to subscribe to. These loosely typed events
        /// will then be boxed up by the filter type in <see cref="EventSubscriptionManager"/> subscriptions
        /// </summary>
        private readonly Subject<object> _subject = new Subject<object>();
        /// <summary>
        /// Guards against disposing the subject twice when Dispose is called more than once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// OfType filters the shared stream, so subscribers see only events assignable to TEvent,
        /// including subclasses. AsObservable hides the subject so callers cannot push events into
        /// it.
        /// </summary>
        public IObservable<TEvent> GetEvent<TEvent>()
        {
            return _subject.OfType<TEvent>().AsObservable();
        }

        /// <summary>
        /// Used to publish a new event on the Event Publisher. Any subscribers to that events type (and optional tags, if they have been specified)
        /// will have the event they have subscribed to delievered.
        /// </summary>
        /// <typeparam name="TEvent">The type of event to publish.</typeparam>
        /// <param name="sampleEvent">The sample event to publish.</param>
        /// <remarks>It is up to object that are publishing the event to make sure that the <paramref name="sampleEvent"/> object does not have any
        /// references to UI objects</remarks>
        public void Publish<TEvent>(TEvent sampleEvent)
        {
            // Subject delivers synchronously on the calling thread, so every handler runs before
            // Publish returns. After disposal this call throws ObjectDisposedException.
            _subject.OnNext(sampleEvent);
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The disposing flag is not checked; the subject is disposed on every first call.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed) return;

            // Disposing the subject drops all current subscribers without sending them completion.
            _subject.Dispose();

            _disposed = true;
        }

        #endregion
    }
}
