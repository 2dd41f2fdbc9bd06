/*
 * Carries a failure flag together with the exception that caused it.
 */
using System;

namespace VALNEVIK.Huxley.UI.Framework.Exception
{
    public class FileCreationIdFailure
    {
        public bool IsFailed { get; set; }
        public System.Exception Exception { get; set; }
    }
}
