/*
 * Event data whose TriggeredAfterFailure flag defaults to false when the constructor gets no
 * argument.
 */
using System;

namespace VALNEVIK.Huxley.UI.API.Base
{
    public class PageActivatedEventArgs : EventArgs
    {
        public bool TriggeredAfterFailure { get; set; }

        public PageActivatedEventArgs(bool triggeredAfterFailure = false)
        {
            TriggeredAfterFailure = triggeredAfterFailure;
        }
    }
}
