using System;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using VALNEVIK.Huxley.UI.Framework.Utilities;

// General Information about an assembly is controlled through the following
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("UI.Framework")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("")]
[assembly: AssemblyProduct("UI.Framework")]
[assembly: AssemblyCopyright("Copyright ©  2011")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// The ThemeInfo attribute describes where any theme specific and generic resource dictionaries can be found.
// 1st parameter: where theme specific resource dictionaries are located
// (used if a resource is not found in the page,
// or application resource dictionaries)
// 2nd parameter: where the generic resource dictionary is located
// (used if a resource is not found in the page,
// app, or any theme specific resource dictionaries)
[assembly: ThemeInfo(
    ResourceDictionaryLocation.None, //where theme specific resource dictionaries are located
    //(used if a resource is not found in the page, 
    // or application resource dictionaries)
    ResourceDictionaryLocation.SourceAssembly //where the generic resource dictionary is located
    //(used if a resource is not found in the page, 
    // app, or any theme specific resource dictionaries)
)]

// Setting ComVisible to false makes the types in this assembly not visible
// to COM components.  If you need to access a type in this assembly from
// COM, set the ComVisible attribute to true on that type.
[assembly: ComVisible(false)]

// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision
//
[assembly: AssemblyVersion("2026.11.1.4")]
[assembly: AssemblyFileVersion("2026.11.1.4")]

[assembly: CLSCompliant(false)]

[assembly: InternalsVisibleTo("Huxley.UI.Framework.Test")]
[assembly: InternalsVisibleTo("Huxley.UI.Framework.Test.Integration")]
[assembly: InternalsVisibleTo("Huxley.UI.Framework.Test.EndToEnd")]
