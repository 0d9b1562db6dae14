using System.Reflection;
using CALRIBEX.LANVARO.UI.Attribute;

[assembly: AssemblyTitle("CALRIBEX.LANVARO")]
[assembly: AssemblyVersion(AssemblyVersion.MAJOR_VERSION + "." + AssemblyVersion.MINOR_VERSION + "." + AssemblyVersion.REVISION_VERSION + ".0")]
[assembly: AssemblyInformationalVersion(AssemblyVersion.MAJOR_VERSION + "." + AssemblyVersion.MINOR_VERSION + "." + AssemblyVersion.REVISION_VERSION + AssemblyVersion.RELEASE_TYPE)]
[assembly: ViewAssembly]
