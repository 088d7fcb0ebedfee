namespace Zallevio.SQLTuning.Interfaces
{
    /// <summary>
    /// The termination mode
    /// </summary>
    public enum TerminationCriteriaMode
    {
        /// <summary>
        /// Terminate once the Fastest SQL exceed
        /// </summary>
        FastestSQL = 0,

        /// <summary>
        /// Terminate once the percentage of the original SQL exceed
        /// </summary>
        PercentageOfOriginal = 1,

        /// <summary>
        /// Terminate once the user defined time span is expired
        /// </summary>
        UserDefinedTime = 2,

        /// <summary>
        /// No any termination
        /// </summary>
        WithoutTermination = 3

    }
}
