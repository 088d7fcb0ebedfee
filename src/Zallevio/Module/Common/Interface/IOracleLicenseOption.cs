using Zallevio.Infrastructure.Interface;

namespace Zallevio.Module.Common.Interface
{
    /// <summary>
    /// The option that shows the Oracle AWR (Diagnostics Pack) licence reminder.
    /// </summary>
    public interface IOracleLicenseOption : IBaseOption
    {
        bool ShowAWRLicenseWarning { get; set; }
    }

    public interface IOracleLicenseOptionService : IBaseOptionService<IOracleLicenseOption>
    {
    }
}
