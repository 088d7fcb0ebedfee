using System;

namespace Zallevio.Interfaces
{
    public interface ILicenseController : IDisposable
    {
        void Initialize();

        bool IsNeverExpire { get; }

        bool? GetUseInstallationId();

        bool ShowLicenseWindow(object aOwner, bool aUseInstallationId);
    }
}
