using System;

namespace Zallevio.SQLTuning.Interfaces
{
    /// <summary>
    /// An object that contains the statistic info of termination
    /// </summary>
    public interface ITerminationStatistic
    {
        /// <summary>
        /// the time span for the termination
        /// </summary>
        long TimeSpan { get; }
    }
}
