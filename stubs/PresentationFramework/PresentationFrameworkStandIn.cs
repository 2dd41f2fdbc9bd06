// Stand-in for WPF's PresentationFramework under Mono, which has no WPF: the library's assembly-level
// ThemeInfo attribute must resolve whenever its attributes are read (every ResourceManager over the
// library reads them). On .NET Framework the real assembly loads and this handler is never asked.
// Compiled into the program that loads the library (the tests and the example), not into Huxley.Stubs.
using System;
using System.Reflection;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace System.Windows
{
    public enum ResourceDictionaryLocation
    {
        None,
        SourceAssembly,
        ExternalAssembly
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ThemeInfoAttribute : Attribute
    {
        public ThemeInfoAttribute(ResourceDictionaryLocation themeDictionaryLocation, ResourceDictionaryLocation genericDictionaryLocation)
        {
        }
    }
}

namespace VALNEVIK.Huxley.Stubs
{
    internal static class PresentationFrameworkStandIn
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
                new AssemblyName(args.Name).Name == "PresentationFramework" ? typeof(PresentationFrameworkStandIn).Assembly : null;
        }
    }
}
