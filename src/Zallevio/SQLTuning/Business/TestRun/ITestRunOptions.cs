/*
 * This is the base of the single-run and multi-run option contracts, and it carries only the
 * execute mode.
 */
using Zallevio.Module.Common.Business.DataModel;

namespace Zallevio.SQLTuning.Business.TestRun
{
    public interface ITestRunOptions
    {
        TestRunExecuteMode Mode { get; }
    }
}
