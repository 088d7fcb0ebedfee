using System.ComponentModel;

namespace Zallevio.Interfaces
{
    public interface IApplicationService : INotifyPropertyChanged
    {
        IApplicationInfo GetApplicationInfo();

        object GetDefaultContentView();

        void Initialize();

        void ShowAbout();

        void ShowLicense();

        void ShowOptions();

        bool IsLimitedVersion { get; }
    }
}

namespace Zallevio.Interfaces
{
    /// <summary>
    /// The tab the options window opens on.
    /// </summary>
    public enum OptionTabType
    {
        NONE,
        EXPLAIN,
        SQL_INTELLIGENCE
    }
}
