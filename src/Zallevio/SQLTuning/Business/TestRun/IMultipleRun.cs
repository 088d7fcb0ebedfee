/*
 * Multi-run options add retrieval, run order and termination onto ITestRunOptions. Retrieval pairs
 * a method with user-defined run counts and a reference time. User-defined termination gives a
 * time limit and whether the original may be terminated.
 */
using System;
using Zallevio.Common.Business.DataModel;
using Zallevio.SQLTuning.Interfaces;

namespace Zallevio.SQLTuning.Business.TestRun
{

    public interface ITestRunMultiOptions : ITestRunOptions
    {
        IRunTimeRetrieval Retrieval { get; }
        TestRunOrder TestRunOrder { get; }
        ITerminationCriteria Termination { get; }
    }
    /// <summary>
    /// Run time retrieval for each alternative
    /// </summary>
    public interface IRunTimeRetrieval
    {
        RetrievalMethod Method { get; }
        IUserDefinedRetrieval UserDefine { get; }
    }
    public interface IUserDefinedRetrieval
    {
        BaseIntOptionItem RunTimes { get; }
        BaseIntOptionItem OriginalReferenceTime { get; }
    }
    public interface IUserDefinedTermination
    {
        TimeSpan Time { get; }
        bool AllowTerminationOriginal { get; }
    }
}
