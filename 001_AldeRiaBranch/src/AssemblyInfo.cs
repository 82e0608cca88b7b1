using System.Reflection;
using System.Runtime.CompilerServices;


[assembly: AssemblyTitle("AldeRia.Branch")]
[assembly: AssemblyDescription("Branch for AldeRia.NET")]
[assembly: AssemblyProduct("AldeRia.NET")]
[assembly: AssemblyVersion("1.0.0.2")]
[assembly: AssemblyFileVersion("1.0.0.2")]
