namespace Zallevio.SQLTuning.Interfaces
{
    /// <summary>
    /// The Statistic information for the current execution
    /// </summary>
    public interface ITestRunStatistic
    {
        /// <summary>
        /// the Statistic of termination in this test run
        /// </summary>
        ITerminationStatistic Termination { get; }

        /// <summary>
        /// if test run is completed, if true, this object is the optimal
        /// </summary>
        bool? IsCompleted { get; }
    }
}
