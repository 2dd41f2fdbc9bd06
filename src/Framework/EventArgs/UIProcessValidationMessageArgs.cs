/*
 * Wraps a set of UI validation results for a handler. It reports whether any result has error,
 * warning or information severity, and carries a Proceed flag that starts true and that the
 * handler may change.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Framework.EventArgs
{
    public class UIProcessValidationMessageArgs : IUIProcessValidationMessageArgs
    {
        private readonly IEnumerable<IUIValidationResult> _messages;

        public UIProcessValidationMessageArgs(IEnumerable<IUIValidationResult> messages)
        {
            Proceed = true;
            _messages = messages;
        }

        public IEnumerable<IUIValidationResult> ValidationMessages
        {
            get { return _messages; }
        }

        public bool HasErrors
        {
            // Each of these properties enumerates the stored sequence again on every read, so a
            // lazy query is re-evaluated each time. A result whose severity is none of the three
            // is counted by none of them.
            get { return _messages.Any(x => x.Severity == Severity.Error); }
        }

        public bool HasWarnings
        {
            get { return _messages.Any(x => x.Severity == Severity.Warn); }
        }

        public bool HasInformation
        {
            get { return _messages.Any(x => x.Severity == Severity.Information); }
        }

        public bool Proceed { get; set; }
    }
}
