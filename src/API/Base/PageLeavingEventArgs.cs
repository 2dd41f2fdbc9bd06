/*
 * Cancelable event data for moving from one wizard page to another in a given MovingDirection.
 * Handlers may set the inherited Cancel flag, while the two pages and the direction stay fixed
 * after construction.
 */
using System.ComponentModel;

namespace VALNEVIK.Huxley.UI.API.Base
{
    public class PageLeavingEventArgs : CancelEventArgs
    {
        public IViewWizardPage LeavingPage { get; private set; }

        public IViewWizardPage ActivatingPage { get; private set; }

        public MovingDirection Moving { get; private set; }

        public PageLeavingEventArgs(IViewWizardPage leaving, IViewWizardPage activating, MovingDirection moving)
        {
            LeavingPage = leaving;
            ActivatingPage = activating;
            Moving = moving;
        }
    }
}
