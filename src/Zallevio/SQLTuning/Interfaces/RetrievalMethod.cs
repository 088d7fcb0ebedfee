namespace Zallevio.SQLTuning.Interfaces
{
    /// <summary>
    /// the Method of Retrieval over all tests in this test run
    /// </summary>
    public enum RetrievalMethod
    {
        /// <summary>
        /// UserDefined is 0, so it is the value of an unset field. AllOnce, OriginalTwiceOtherOnce
        /// and AllTwiceMeasureSecond take 1, 2 and 3 implicitly, and inserting a member before them
        /// shifts those values.
        /// </summary>
        UserDefined = 0,

        /// <summary>
        /// Run all alternatives simulation once but ignore test run time outliers
        /// </summary>
        AllOnce,

        /// <summary>
        /// Run original SQL twice and all alternative explain plans once only but ignore test run time outliers
        /// </summary>
        OriginalTwiceOtherOnce,

        /// <summary>
        /// Run original statement twice and all alternatives twice measure second run only but ignore test run time outliers
        /// </summary>
        AllTwiceMeasureSecond
    }
}
