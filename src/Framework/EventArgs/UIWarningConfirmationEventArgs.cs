/*
 * Event arguments that hand a set of warning results to a handler, together with a settable
 * Proceed flag that starts true.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Framework.EventArgs
{
    public class UIWarningConfirmationEventArgs : System.EventArgs, IUIWarningConfirmationEventArgs
    {
        public UIWarningConfirmationEventArgs(IEnumerable<IUIValidationResult> results)
        {
            Proceed = true;
            Warnings = results;
        }

        public IEnumerable<IUIValidationResult> Warnings { get; private set; }
        public bool Proceed { get; set; }
    }
}
