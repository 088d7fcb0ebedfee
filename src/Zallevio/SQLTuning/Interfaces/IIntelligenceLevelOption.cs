/*
 * Read-only intelligence level setting with change notification, grouping a quota, a predefined
 * level, a user-defined flag and hints.
 */
using System.ComponentModel;
using Zallevio.Infrastructure.Interface;

namespace Zallevio.SQLTuning.Interfaces
{
    public interface IIntelligenceLevelOption : IBaseOption, INotifyPropertyChanged
    {
        int Quota { get; }

        PredefinedLevels PredefinedLevel { get; }

        bool IsUserDefine { get; }

        ISQLTuningOracleHints Hints { get; }
    }
}
