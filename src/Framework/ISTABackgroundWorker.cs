/*
 * A disposable worker that exposes its dispatcher thread and runs a function synchronously,
 * returning its result.
 */
using System;
using System.Threading;

namespace VALNEVIK.Huxley.UI.Framework
{
    public interface ISTABackgroundWorker : IDisposable
    {
        Thread DispatcherThread { get; }
        T DoWorkSync<T>(Func<T> workToDo);
    }
}
