using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("Zallevio.ConnectionManager.Business")]
[assembly: AssemblyCopyright("Copyright ©  2012")]
[assembly: AssemblyVersion("1.1.1.418")]
[assembly: AssemblyFileVersion("1.1.1.418")]
