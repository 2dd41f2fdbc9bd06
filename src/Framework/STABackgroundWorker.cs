using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace VALNEVIK.Huxley.UI.Framework
{
    public class STABackgroundWorker : ISTABackgroundWorker, IDisposable
    {
        public Thread DispatcherThread { get; private set; }

        public STABackgroundWorker()
        {
            // Create a thread on which a dispatcher is running.
            var dispatcherStarted = new ManualResetEvent(false);
            // The dispatcher must be created on this thread before the event is set, otherwise
            // Dispatcher.FromThread could return null.
            DispatcherThread = new Thread(() =>
            {
                var dispatcher = Dispatcher.CurrentDispatcher; // This ensures there is an actual Dispatcher running on this thread.
                SynchronizationContext.SetSynchronizationContext(
                    new DispatcherSynchronizationContext(Dispatcher.CurrentDispatcher));
                dispatcherStarted.Set();
                Dispatcher.Run();
            });
            // Apartment state must be set before Start; it cannot be changed once the thread runs.
            DispatcherThread.SetApartmentState(ApartmentState.STA);
            // Background, so an undisposed worker does not keep the process alive.
            DispatcherThread.IsBackground = true;
            DispatcherThread.Start();
            // Blocks until the dispatcher exists, so DoWorkSync can use it right after
            // construction.
            dispatcherStarted.WaitOne();
        }

        /// <summary>
        /// Runs the delegate on the dispatcher thread and blocks the caller until it finishes.
        /// Calling it from the dispatcher thread itself runs the work inline.
        /// </summary>
        public T DoWorkSync<T>(Func<T> workToDo)
        {
            var tcs = new TaskCompletionSource<T>();

            Action workAction = () =>
            {
                // Capture any exceptions that the delegate might trigger and use it to complete the TaskCompletionSource. 
                try
                {
                    tcs.SetResult(workToDo());
                }
                catch (System.Exception ex)
                {
                    // Faulting the task makes Result throw an AggregateException wrapping this
                    // exception.
                    tcs.SetException(ex);
                }
            };
            try
            {
                // Use Invoke to execute the work on the dispatcher thread.
                Dispatcher.FromThread(DispatcherThread).Invoke(workAction);

                // Return the task on which to synchronously wait.
                return tcs.Task.Result;
            }
            // unpack the AggregateException in order to preserve those stack traces. 
            catch (AggregateException ex)
            {
                if (ex.InnerException != null)
                {
                    // Rethrows the original exception so callers see the real type rather than
                    // AggregateException.
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
                throw;
            }
        }

        public void Dispose()
        {
            if (DispatcherThread == null)
            {
                return;
            }
            var dispatcher = Dispatcher.FromThread(DispatcherThread);
            // Background priority lets already queued work run before the dispatcher shuts down.
            dispatcher?.BeginInvokeShutdown(DispatcherPriority.Background); // Tell the dispatcher to exit and dispose itself
        }
    }
}
