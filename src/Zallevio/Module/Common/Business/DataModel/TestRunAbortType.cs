/*
 * Reason a test run stopped; NULL has value 0, so it is the default.
 */
namespace Zallevio.Module.Common.Business.DataModel
{
    public enum TestRunAbortType
    {
        NULL,

        TerminatedByCriteria,

        UserAborted,

        Other,
    }
}
