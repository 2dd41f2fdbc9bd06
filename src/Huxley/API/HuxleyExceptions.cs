/*
 * Defines the business exception family. HuxleyException keeps an ExceptionCodes value next to its
 * message, and each subclass fixes how that code and message are supplied. Security errors build
 * their message from a format string and arguments, application errors always use UnknownError and
 * wrap an inner exception, and service errors may leave the message out. Validation failures
 * derive from Exception directly and carry validation results instead of a code.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;

namespace VALNEVIK.Huxley.API
{
    /// <summary>
    /// A business-layer failure carrying its exception code.
    /// </summary>
    public class HuxleyException : Exception
    {
        public HuxleyException(ExceptionCodes exceptionCode, string message, Exception innerException = null)
            : base(message, innerException)
        {
            ExceptionCode = exceptionCode;
        }

        public ExceptionCodes ExceptionCode { get; }
    }

    public class HuxleySecurityException : HuxleyException
    {
        /// <summary>
        /// The message is formatted before the base constructor runs, so the format "User {0}" with
        /// the argument "A" gives "User A"; a placeholder with no matching argument throws
        /// FormatException here instead.
        /// </summary>
        public HuxleySecurityException(ExceptionCodes exceptionCode, string format, params object[] args)
            : base(exceptionCode, string.Format(format, args))
        {
        }
    }

    public class HuxleyApplicationException : HuxleyException
    {
        public HuxleyApplicationException(string message, Exception innerException)
            : base(ExceptionCodes.UnknownError, message, innerException)
        {
        }
    }

    public class HuxleySingleTouchPayrollServiceException : HuxleyException
    {
        /// <summary>
        /// A null message makes Exception.Message fall back to the framework's default message
        /// text.
        /// </summary>
        public HuxleySingleTouchPayrollServiceException(ExceptionCodes exceptionCode, string message = null)
            : base(exceptionCode, message)
        {
        }
    }

    public class HuxleyPopeyeServiceException : HuxleyException
    {
        public HuxleyPopeyeServiceException(ExceptionCodes exceptionCode, string message = null)
            : base(exceptionCode, message)
        {
        }
    }

    /// <summary>
    /// Message is "CODE: text" as the service sent it.
    /// </summary>
    public class HuxleyMPoweredServicesException : HuxleyException
    {
        public HuxleyMPoweredServicesException(ExceptionCodes exceptionCode, string message = null)
            : base(exceptionCode, message)
        {
        }
    }

    public class HuxleyValidationException : Exception
    {
        /// <summary>
        /// The sequence is stored as given and is not enumerated here, so a lazy sequence is
        /// evaluated again on each read.
        /// </summary>
        public HuxleyValidationException(IEnumerable<IValidationResult> validationResults)
        {
            ValidationResults = validationResults;
        }

        public IEnumerable<IValidationResult> ValidationResults { get; }
    }
}
