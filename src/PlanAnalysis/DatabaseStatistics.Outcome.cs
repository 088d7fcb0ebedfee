using System;
using System.Threading;
using Zallevio.Module.Common.Business.DataModel;

namespace PlanAnalysis
{
    public partial class DatabaseStatistics
    {
        /// <summary>How a test run is stopped and how its progress is told to the caller.</summary>
        private class CancelContext
        {
            public CancellationTokenSource TokenSource { get; set; }

            public Action<TestRunAbortType> AbortCallback { get; set; }

            public Action<int> ProgressCallback { get; set; }

            /// <summary>The time limit passed: the run is cancelled and ended by its criteria.</summary>
            public void OnTerminated()
            {
                TokenSource.Cancel();
                AbortCallback?.Invoke(TestRunAbortType.TerminatedByCriteria);
            }

            public void OnUpdateRunTimes(int remainingRuns)
            {
                ProgressCallback?.Invoke(remainingRuns);
            }
        }

        /// <summary>Keeps what one measured run gave: its statistics or its error.</summary>
        private class OutcomeCapture
        {
            public PlanRunResult Result { get; set; }

            public Exception Error { get; set; }

            public void OnStatistics(PlanRunResult output)
            {
                Result = output;
            }

            public void OnError(Exception ex)
            {
                Error = ex;
            }
        }
    }
}
