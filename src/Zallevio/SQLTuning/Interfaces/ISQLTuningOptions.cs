using System.ComponentModel;
using Zallevio.Infrastructure.Interface;

namespace Zallevio.SQLTuning.Interfaces
{
    /// <summary>
    /// The settings for SQL Tuning
    /// </summary>
    public interface ISQLTuningOptions : IBaseOption, INotifyPropertyChanged
    {
        /// <summary>
        /// The Best Sql Criteria
        /// </summary>
        BestSQLCriteria Criteria { get; }

        /// <summary>
        /// Whether Enable full power
        /// </summary>
        bool EnableFullPower { get; }

        /// <summary>
        /// update its option to enable / disable
        /// </summary>
        void UpdateOptionsEnable(bool isEnable);

        /// <summary>
        /// save current enable full power option
        /// </summary>
        void SaveEnableFullPower();

        /// <summary>
        /// The intelligence level settings nested in these options; that object has its own
        /// PropertyChanged event.
        /// </summary>
        IIntelligenceLevelOption IntelligenceLevelOption { get; }
    }
}
