using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace VALNEVIK.Huxley.UI.Framework.Extensions
{
    public static class AssemblyExtensions
    {
        public static IEnumerable<Assembly> InThisApplication(this Assembly assembly)
        {
            // The application prefix is the text before the first dot of the simple name. For
            // example, "Abc.Core" gives "Abc", and "Abc" gives "Abc".
            var primaryKey = assembly.GetName().Name.Split('.').FirstOrDefault();
            
            return InApplication(assembly, primaryKey);
        }

        public static IEnumerable<Assembly> InApplication(this Assembly assembly, string application)
        {
            // LoadFile runs when the result is enumerated, not here, and it loads every file it
            // finds, including ones that are already loaded.
            return Directory.GetFiles(Path.GetDirectoryName(assembly.Location), $"{application}*.dll").Select(x => Assembly.LoadFile(x));
        }
    }
}
