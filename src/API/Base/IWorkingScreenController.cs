/*
 * Controls a working screen from outside: it can show or close it, queue loading messages and
 * update its banner.
 */
using System.Drawing;

namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IWorkingScreenController
    {
        void QueueLoadingMessage(string message);

        void Close();

        void Show();

        void UpdateBanner(Image banner);
    }
}
