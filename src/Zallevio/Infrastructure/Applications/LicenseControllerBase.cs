namespace Zallevio.Infrastructure.Applications {
    using System;
    using System.ComponentModel.Composition.Hosting;
    using System.Waf.Applications;
    using Licensing;
    using Zallevio.Interfaces;

    /// <summary>
    /// The licence check of the program: at start the stored licence is loaded; the licence dialog lets the user apply a key.
    /// Without a valid licence the program runs as the limited version.
    /// </summary>
    public abstract class LicenseControllerBase : ILicenseController {
        private readonly Lazy<CompositionContainer> container;

        protected LicenseControllerBase(Lazy<CompositionContainer> container) {
            this.container = container;
        }

        /// <summary>The product name the licence key must be issued for.</summary>
        protected abstract string ResolveLicenseKeyName();

        /// <summary>The name of the file the licence profile is kept in.</summary>
        protected abstract string ResolveLicenseFileName();

        protected abstract string ResolveRegistryPath();

        public void Initialize() {
            LicenseManager.Initialize(this.ResolveLicenseKeyName(), this.ResolveLicenseFileName(), ApplicationInfo.Version);
            LicenseService.LoadLicense();
        }

        /// <summary>A genuine licence that does not expire.</summary>
        public bool IsNeverExpire {
            get { return LicenseService.IsGenuine && LicenseService.LicenseInfo != null && LicenseService.LicenseInfo.Status == LicenseStatus.Valid; }
        }

        public bool? GetUseInstallationId() {
            return null;
        }

        public bool ShowLicenseWindow(object aOwner, bool aUseInstallationId) {
            this.container.Value.GetExportedValue<LicenseViewModel>().ShowLicenseDialog(aOwner, aUseInstallationId);
            return true;
        }

        public void Dispose() {
        }
    }
}
