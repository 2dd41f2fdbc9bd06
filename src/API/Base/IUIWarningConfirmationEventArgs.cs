/*
 * Event data listing warnings, plus a settable Proceed flag for the handler's answer.
 */
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IUIWarningConfirmationEventArgs
    {
        IEnumerable<IUIValidationResult> Warnings { get; }

        bool Proceed { get; set; }
    }
}
