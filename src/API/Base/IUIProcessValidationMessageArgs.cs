/*
 * Event data carrying validation messages with error, warning and information flags, plus a
 * settable Proceed flag for the handler's answer.
 */
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.API.Base
{
    public interface IUIProcessValidationMessageArgs
    {
        IEnumerable<IUIValidationResult> ValidationMessages { get; }

        bool HasErrors { get; }
        bool HasWarnings { get; }
        bool HasInformation { get; }
        bool Proceed { get; set; }
    }
}
