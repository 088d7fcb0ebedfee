namespace Zallevio.SQLTuning.Interfaces
{
    /// <summary>
    /// The test run mode
    /// </summary>
    public enum TestRunMode
    {
        /// <summary>
        /// Run all alternatives simulation once
        /// </summary>
        RunAll = 0,

        /// <summary>
        /// Run an alternatives simulation single time for a perticular SQL statement
        /// </summary>
        RunSingle = 1
    }
}
