/*
 * A working screen that can be shown and closed, queue loading messages, wait on that queue, swap
 * its banner image, and signal when it is shown.
 */
using System;

namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IWorkingScreen
    {
        void QueuedLoadingMessageWait();

        void QueueLoadingMessage(string message);

        void Show();

        void Close();

        void UpdateBanner(System.Drawing.Image banner);

        event EventHandler Shown;
    }
}
