/*
 * Opens the current user's registry key at ApplicationRoot joined with the company name, through
 * the chosen registry view.
 */
namespace Licensing
{
    using Microsoft.Win32;
    using System.IO;

    public class RegistryLocation : RegistryRootBase
    {
        private RegistryView registryView;

        public RegistryLocation(RegistryView aRegistryView = RegistryView.Default)
        {
            registryView = aRegistryView;
        }

        /// <summary>
        /// Evaluated on each access; OpenSubKey with only a name opens the key read-only.
        /// </summary>
        protected override RegistryKey RootKey => RegistryKey
            .FromHandle(Registry.CurrentUser.Handle, registryView)
            .OpenSubKey(Path.Combine(ApplicationRoot, ProductInfo.CompanyName));
    }
}
