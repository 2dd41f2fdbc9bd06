/*
 * Exception types that carry a UI exception code. The validation subtype fixes that code to
 * ValidationException and also carries the validation results.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;

namespace VALNEVIK.Huxley.UI.Framework.Exception
{
    public class HuxleyUIException : System.Exception
    {
        private readonly UIExceptionCode _exceptionCode;

        /// <summary>
        /// No message is passed to the base, so Message is the default System.Exception text.
        /// </summary>
        public HuxleyUIException(UIExceptionCode code)
        {
            _exceptionCode = code;
        }

        public UIExceptionCode ExceptionCode
        {
            get
            {
                return _exceptionCode;
            }
        }
    }

    public class HuxleyUIValidationException : HuxleyUIException
    {
        private IEnumerable<IUIValidationResult> _validationResults;

        /// <summary>
        /// The sequence is stored as given, without being copied or enumerated, so a lazy sequence
        /// is evaluated each time ValidationResults is read.
        /// </summary>
        public HuxleyUIValidationException(IEnumerable<IUIValidationResult> validationResults)
            : base(UIExceptionCode.ValidationException)
        {
            _validationResults = validationResults;
        }

        public IEnumerable<IUIValidationResult> ValidationResults
        {
            get
            {
                return _validationResults;
            }
        }
    }
}
