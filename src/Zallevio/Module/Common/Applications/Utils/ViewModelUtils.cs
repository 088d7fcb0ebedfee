using System;
using System.Waf.Applications;

namespace Zallevio.Module.Common.Applications.Utils
{
    public static class ViewModelUtils
    {
        public static Uri CreateUriForToolBarIcon(IView view, string aRelativePath)
        {
            // The view's own assembly is used, so the resource must be embedded in that assembly.
            string assemblyName = view.GetType().Assembly.GetName().Name;

            // aRelativePath is taken from that assembly's root, e.g. "Images/Run.png".
            return new Uri(@"pack://application:,,,/"+ assemblyName + ";component/" + aRelativePath);
        }
    }
}
