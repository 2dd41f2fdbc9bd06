using System;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.Huxley.Utilities
{
    public static class UtilityExtensions
    {
        /// <summary>
        /// The type's interfaces, most specific first: an interface comes before those it inherits.
        /// </summary>
        public static IEnumerable<Type> GetSortedInterfaces(this Type type)
        {
            return type.GetInterfaces().OrderByDescending(i => i.GetInterfaces().Length);
        }

        /// <summary>
        /// A WPF size that can be compared: NaN (unset) and infinities give 0.
        /// </summary>
        public static double GetUIUsableValue(this double value)
        {
            return double.IsNaN(value) || double.IsInfinity(value) ? 0 : value;
        }

        public static Exception GetInnermostException(this Exception exception)
        {
            while (exception.InnerException != null)
            {
                exception = exception.InnerException;
            }
            return exception;
        }
    }
}
