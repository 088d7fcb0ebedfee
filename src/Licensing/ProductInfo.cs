using System.Reflection;

namespace Licensing
{
    /// <summary>
    /// The company and product names, as the program assembly's attributes give them.
    /// </summary>
    public static class ProductInfo
    {
        private static readonly Assembly ProgramAssembly = typeof(ProductInfo).Assembly;

        public static string CompanyName => ProgramAssembly.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company ?? string.Empty;

        public static string ProductName => ProgramAssembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? ProgramAssembly.GetName().Name;
    }
}
