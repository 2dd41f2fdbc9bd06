/*
 * Event data carrying the wizard page just exited. It is fixed at construction and has no setter,
 * so handlers can read it but not replace it.
 */
using System;

namespace VALNEVIK.Huxley.UI.API.Base
{
    public class PageActivatingEventArgs : EventArgs
    {
        private readonly IViewWizardPage _exitedPage;

        public PageActivatingEventArgs(IViewWizardPage exitedPage)
        {
            _exitedPage = exitedPage;
        }

        public IViewWizardPage ExitedPage
        {
            get
            {
                return _exitedPage;
            }
        }
    }
}
