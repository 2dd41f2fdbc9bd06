using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace VALNEVIK.Huxley.Utilities.Attributes
{
    public static class AttributeExtensions
    {
        /// <summary>
        /// The member's attributes of type T; with <paramref name="inherit"/>, also those declared
        /// on the overridden members of base classes. Each appears once: Mono returns an inherited
        /// one twice.
        /// </summary>
        public static IEnumerable<T> GetAttributes<T>(this MemberInfo member, bool inherit) where T : Attribute
        {
            return Attribute.GetCustomAttributes(member, typeof(T), inherit).Cast<T>().Distinct();
        }
    }
}
