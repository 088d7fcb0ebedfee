namespace Zallevio.SQLTuning.Interfaces
{
    /// <summary>
    /// Where Zallevio SQL Tuning executes test runs for different SQL statements.
    /// </summary>
    public enum TestRunOrder
    {
        /// <summary>
        /// in natural order (according to the probability of occurrence we forecast for the different execution plans for the particular statement)
        /// </summary>
        Natural = 0,

        /// <summary>
        /// ascending optimizer cost (likely to terminate quicker but less reliable result)
        /// </summary>
        LowerCostFirst
    }
}
