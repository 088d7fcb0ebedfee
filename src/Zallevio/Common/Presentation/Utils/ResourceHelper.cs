using System;
using System.Reflection;
using System.Resources;
using System.Windows;

namespace Zallevio.Common.Presentation.Utils
{
    public static class ResourceHelper
    {
        public static Uri GetPackUri(string resourcePath, Assembly resourceAssembly)
        {
            return new Uri(@"pack://application:,,,/" + resourceAssembly.GetName().Name + ";component/" + resourcePath);
        }
    }
}
