/*
 * Records whether fetching a value failed, and the exception that caused it.
 */
using System;

namespace VALNEVIK.Huxley.UI.Framework.Exception
{
    public class Failure
    {
        public bool IsFailed { get; set; }

        public System.Exception Exception { get; set; }
    }
}
