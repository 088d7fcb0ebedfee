// Stand-in for System.Waf (WPF Application Framework), written from the program's calls.
using System.Reflection;

namespace System.Waf.Applications
{
    /// <summary>The product name and version, as the entry assembly's attributes give them.</summary>
    public static class ApplicationInfo
    {
        private static Assembly Entry => Assembly.GetEntryAssembly();

        public static string ProductName =>
            Entry?.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? Entry?.GetName().Name ?? string.Empty;

        public static string Version =>
            Entry?.GetCustomAttribute<AssemblyFileVersionAttribute>()?.Version ?? Entry?.GetName().Version?.ToString() ?? string.Empty;
    }
}
