/*
 * Exports the license controller to MEF and supplies the three names its base class asks for
 * (license key, license file and registry path), each read from StringResourceData by a fixed
 * index.
 */
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition;
using Zallevio.Infrastructure.Applications;
using Zallevio.Interfaces;

namespace App
{
    /// <summary>
    /// Shared creation gives one instance per composition container.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(ILicenseController))]
    internal sealed class LicenseController : LicenseControllerBase
    {
        [ImportingConstructor]
        public LicenseController(System.Lazy<CompositionContainer> container)
            : base(container)
        {
        }

        protected override string ResolveLicenseKeyName()
        {
            return StringResourceData.GetString(470);
        }

        protected override string ResolveLicenseFileName()
        {
            return StringResourceData.GetString(503);
        }

        protected override string ResolveRegistryPath()
        {
            return StringResourceData.GetString(580);
        }
    }
}
