/*
 * Serializable options for a single test run: an execution mode plus a retrieval setting that
 * pairs a retrieval method with an integer option item.
 */
using System;
using Zallevio.Module.Common.Business.DataModel;
using Zallevio.SQLTuning.Business.TestRun;
using Zallevio.SQLTuning.Interfaces;

namespace Zallevio.SQLTuning.Domain.DataModels
{
    [Serializable]
    public class TestRunSingleOptions : ITestRunSingleOptions
    {
        public TestRunSingleOptions()
        {
            // Sets a default retrieval so that Retrieval is non-null on a new instance.
            Retrieval = new SingleRunTimeRetrieval();
        }

        public TestRunExecuteMode Mode { get; set; }

        public ISingleRunTimeRetrieva Retrieval { get; set; }
    }

    [Serializable]
    public class SingleRunTimeRetrieval : ISingleRunTimeRetrieva
    {
        public SingleRunTimeRetrieval()
        {
            // Starts the integer option with a MinValue of 3.
            MultiTimes = new Zallevio.Common.Business.DataModel.BaseIntOptionItem() { MinValue = 3 };
        }

        public SingleRetrievalMethod Method { get; set; }

        public Zallevio.Common.Business.DataModel.BaseIntOptionItem MultiTimes { get; set; }
    }
}
