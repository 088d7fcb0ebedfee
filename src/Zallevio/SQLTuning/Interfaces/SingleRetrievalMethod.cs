using Zallevio.Common.Business.DataModel;

namespace Zallevio.SQLTuning.Interfaces
{
    /// <summary>
    /// The method of single run
    /// </summary>
    public enum SingleRetrievalMethod
    {
        /// <summary>
        /// Run this test run only once
        /// </summary>
        RunOnce = 0,

        /// <summary>
        /// Run this test run up to times and equivalent measure time out liers count is 0
        /// </summary>
        RunMultiTimes = 1
    }
}
