/*
 * Lists the public types of the assemblies that InApplication selects, keeping those
 * IsAssignableTo accepts for the given type. The result is lazy and reflects again on each
 * enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using VALNEVIK.Huxley.UI.Framework.Extensions;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    public class DefaultTypeProvider : ITypeProvider
    {
        public IEnumerable<Type> GetTypes(Type type)
        {
            return Assembly
                .GetExecutingAssembly()
                .InApplication("Huxley.UI")
                .SelectMany(x => x.GetExportedTypes()).Where(x => x.IsAssignableTo(type));
        }

        public IEnumerable<Type> GetTypes<TType>()
        {
            return GetTypes(typeof(TType));
        }
    }
}
