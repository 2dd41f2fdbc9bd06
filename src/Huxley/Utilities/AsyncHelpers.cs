/*
 * Runs async work to completion on the calling thread. It installs a private queue-based
 * synchronization context, posts the work to it and works off the queue until the work signals the
 * end. A failure is rethrown with its original stack trace, and the previous context is always
 * restored.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace VALNEVIK.Huxley.Utilities
{
    public static class AsyncHelpers
    {
        /// <summary>
        /// Runs an async method to its end on the calling thread. Its continuations are queued to a
        /// private synchronisation context that this thread works off, so awaits that return to the
        /// caller's context do not deadlock the UI thread.
        /// </summary>
        public static T RunSync<T>(Func<Task<T>> task)
        {
            var oldContext = SynchronizationContext.Current;
            var context = new PumpingSynchronizationContext();
            // This is set before posting, so each await inside the task captures this context and
            // queues its continuation here.
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                var result = default(T);
                // The lambda is async void, so every failure must be caught inside it; Post only
                // queues it, and it first runs inside Run.
                context.Post(async _ =>
                {
                    try
                    {
                        result = await task();
                    }
                    catch (Exception e)
                    {
                        context.Error = e;
                    }
                    finally
                    {
                        // This ends the queue so Run's loop exits; without it Run would block
                        // forever.
                        context.Complete();
                    }
                }, null);
                // Blocks this thread, running queued callbacks in order until Complete is called.
                context.Run();
                if (context.Error != null)
                {
                    // Rethrows with the original stack trace kept, not wrapped.
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(context.Error).Throw();
                }
                return result;
            }
            finally
            {
                // Runs even when the task fails.
                SynchronizationContext.SetSynchronizationContext(oldContext);
            }
        }

        private class PumpingSynchronizationContext : SynchronizationContext
        {
            private readonly BlockingCollection<Tuple<SendOrPostCallback, object>> _queue = new BlockingCollection<Tuple<SendOrPostCallback, object>>();

            public Exception Error { get; set; }

            public override void Post(SendOrPostCallback d, object state)
            {
                _queue.Add(Tuple.Create(d, state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                throw new NotSupportedException("Send is not supported while running synchronously.");
            }

            public void Complete()
            {
                _queue.CompleteAdding();
            }

            public void Run()
            {
                foreach (var work in _queue.GetConsumingEnumerable())
                {
                    work.Item1(work.Item2);
                }
            }

            public override SynchronizationContext CreateCopy()
            {
                // Returns itself, so copies still post to the queue that Run works off.
                return this;
            }
        }
    }
}
