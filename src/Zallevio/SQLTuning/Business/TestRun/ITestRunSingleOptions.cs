/*
 * Single-run options carry the base execute mode plus one ISingleRunTimeRetrieva retrieval
 * setting.
 */
using Zallevio.SQLTuning.Interfaces;

namespace Zallevio.SQLTuning.Business.TestRun
{
    public interface ITestRunSingleOptions : ITestRunOptions
    {
        ISingleRunTimeRetrieva Retrieval { get; }
    }
}
