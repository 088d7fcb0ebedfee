using Zallevio.Common.Business.DataModel;

namespace Zallevio.SQLTuning.Interfaces
{
    /// <summary>
    /// The multi time retrieva info of single run test
    /// </summary>
    public interface ISingleRunTimeRetrieva
    {
        /// <summary>
        /// The execute times of one run
        /// </summary>
        BaseIntOptionItem MultiTimes { get; }

        /// <summary>
        /// The method of one run test
        /// </summary>
        SingleRetrievalMethod Method { get; }
    }
}
