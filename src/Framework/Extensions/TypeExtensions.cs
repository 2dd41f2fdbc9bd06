/*
 * Tests type compatibility that also accepts open generic definitions, walking interfaces and base
 * types, and tells whether an interface comes from the base type.
 */
using System;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Framework.Extensions
{
    public static class TypeExtensions
    {
        public static bool IsAssignableTo(this Type type, Type baseType)
        {
            if (baseType.IsAssignableFrom(type))
                return true;

            if (IsGenericTypeMatch(type, baseType))
                return true;

            // Example: List<int> against IEnumerable<> matches here through its IEnumerable<int>
            // interface.
            if (type.GetInterfaces().Any(i => IsGenericTypeMatch(i, baseType)))
                return true;

            return type.BaseType != null && IsAssignableTo(type.BaseType, baseType);
        }

        private static bool IsGenericTypeMatch(this Type type, Type baseType)
           => type.IsGenericType && type.GetGenericTypeDefinition() == baseType;

        /// <summary>
        /// True when the base type's interfaces lack interfaceType; a type with no base type gives
        /// true.
        /// </summary>
        public static bool IsDirectImplementation(this Type type, Type interfaceType)
            => !(type.BaseType?.GetInterfaces() ?? Array.Empty<Type>()).Contains(interfaceType);
    }
}
