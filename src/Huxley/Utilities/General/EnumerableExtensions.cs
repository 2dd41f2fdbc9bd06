using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.Huxley.Utilities.General
{
    public static class EnumerableExtensions
    {
        /// <summary>True for null or "".</summary>
        public static bool IsEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>True for null or a sequence without elements.</summary>
        public static bool IsEmpty<T>(this IEnumerable<T> source)
        {
            return source == null || !source.Any();
        }

        /// <summary>The sequence as a list (the same instance when it already is one); null gives an empty list.</summary>
        public static IList<T> ToListWithCheck<T>(this IEnumerable<T> source)
        {
            return source as IList<T> ?? source?.ToList() ?? new List<T>();
        }
    }
}
