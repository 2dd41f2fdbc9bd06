/*
 * Bit flags for a validation outcome; several states can be combined bitwise.
 */
using System;

namespace VALNEVIK.Huxley.UI.API.Base
{
    [Flags]
    public enum ValidationState
    {
        Valid = 0,
        HasErrors = 1,
        HasWarnings = 2,
        HasInformation = 4,
        /// <summary>
        /// HasAllStates is 7, the bitwise OR of 1, 2 and 4.
        /// </summary>
        HasAllStates = 7
    }
}
