/*
 * Adds test-run criteria on top of the multi-run options: a mode plus a number and a percentage of
 * alternatives, each a BaseIntOptionItem. Also defines the termination criteria that
 * ITestRunMultiOptions exposes.
 */
using Zallevio.Common.Business.DataModel;
using Zallevio.Module.Common.Business.DataModel;
using Zallevio.SQLTuning.Interfaces;

namespace Zallevio.SQLTuning.Business.TestRun
{
    public interface ITestRunAllOptions : ITestRunMultiOptions
    {
        ITestRunCriteria TestRunCriteria { get; }
    }
    public interface ITestRunCriteria
    {
        TestRunCriteriaMode Mode { get; }
        IPercentageOfAlternativesDefined PercentageOfAlternatives { get; }
        BaseIntOptionItem NumberOfAlternatives { get; }
    }
    public interface IPercentageOfAlternativesDefined
    {
        BaseIntOptionItem PercentageValue { get; }
    }
    public interface ITerminationCriteria
    {
        TerminationCriteriaMode Mode { get; }
        BaseIntOptionItem Delay { get; }
        BaseIntOptionItem PercentageOfOriginalTime { get; }
        /// <summary>
        /// This is the only settable member here, so the user-defined termination can be replaced
        /// after the options object exists.
        /// </summary>
        IUserDefinedTermination UserDefined { get; set; }
    }
    
}
