namespace Zallevio.SQLTuning.Interfaces
{
    /// <summary>
    /// The test run mode
    /// </summary>
    public enum TestRunCriteriaMode
    {
        /// <summary>
        /// Simulate percentage of all alternatives for physical read test
        /// </summary>
        PercentageOfAlternatives = 0,

        /// <summary>
        /// Simulate number of alternatives for physical read test
        /// </summary>
        NumberOfAlternatives = 1,

        /// <summary>
        /// Simulate all alternatives for physical read test
        /// </summary>
        AllAlternatives = 2
    }
}
