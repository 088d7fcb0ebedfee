/*
 * Runs a batch of SQL simulations on one database session: the Original simulation first, to get
 * the reference elapsed time, then the alternatives in cost order or in their natural sort order.
 * Each run gets its own CancellationTokenSource linked to the caller's Canceller. The fastest
 * elapsed time so far is passed by ref through every run and feeds the FastestSQL termination
 * limit of the next one. Statistics flags and the current schema are changed before the runs and
 * put back in finally blocks, and progress and results go to the UI through
 * parameter.CallBackAction and ForceStopAction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PlanAnalysis;
using System.Threading;
using Zallevio.Connection.Oracle;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;
using Zallevio.Infrastructure.Business;
using Zallevio.Module.Common.Business.DataModel;
using Zallevio.Module.Common.Interface;
using Zallevio.SQLTuning.Business.TestRun;
using Zallevio.SQLTuning.Interfaces;

namespace App.Content
{
    public partial class SimulationRunner
    {
        /// <summary>
        /// Takes an untyped argument and casts it, so anything other than a
        /// TestRunMultiAlternativesParameter throws InvalidCastException before any database work
        /// starts.
        /// </summary>
        public static void RunMultiAlternatives(object parameterObject)
        {
            var parameter = (TestRunMultiAlternativesParameter)parameterObject;

            try
            {
                ExecuteSimulation(parameter, parameter.ListSQLSimulation);
            }
            finally
            {
                parameter = null;
            }
        }

        private static void ExecuteSimulation(TestRunMultiAlternativesParameter parameter, IEnumerable<ISQLSimulation> targetSimulationList)
        {
            // The session is disposed at the end of this block, so it spans every simulation in
            // the batch.
            using (var dba = new DatabaseSession(parameter.Connection))
            {
                var options = (ITestRunMultiOptions)parameter.Options;
                // Records whether the records already exist; when they don't, the flag is switched
                // on here and switched off again in the outer finally.
                var isSBTablesExisted = DatabaseStatistics.CheckRecordExists(dba);
                try
                {
                    if (!isSBTablesExisted)
                    {
                        DatabaseStatistics.IsFlagEnabled(dba, true);
                        DatabaseStatistics.IsStatisticsEnabled(dba, Zallevio.Module.Common.Business.DataModel.StatisticsLevel.All);
                    }

                    // These are only starting values: when an Original simulation exists, its run
                    // sets originalElapsedTime and may lower fastestElapsedTime.
                    var fastestElapsedTime = parameter.FastestElapsedTime;
                    var originalElapsedTime = parameter.OrignalElapsedTime;
                    // Switches to the parsing schema so the SQL resolves names as it did when
                    // parsed; the inner finally restores the session's original schema.
                    dba.SetCurrentSchema(parameter.ParsingSchema);

                    try
                    {

                        // SingleOrDefault throws InvalidOperationException if the list holds more
                        // than one Original simulation.
                        var bestSimulation = targetSimulationList.SingleOrDefault(
                            c => c.Type == PlanGenerationType.Original);

                        if (bestSimulation != null)
                        {
                            // The Original runs first so that its elapsed time is known before any
                            // alternative's termination limit and retrieval count are computed
                            // from it.
                            GetOriginalCumulativeElapsedTime(bestSimulation, parameter, dba, options, ref fastestElapsedTime, out originalElapsedTime);
                        }

                        var simulationList = targetSimulationList.Where(
                            c => c.Type != PlanGenerationType.Original).ToList();
                        // Returning here still runs both finally blocks, so the schema and the
                        // flag are restored.
                        if (!simulationList.Any())
                        {
                            return;
                        }

                        var orderSimulationList = OrderSimulationListByTestRunOrder(options.TestRunOrder, simulationList);
                        var currentCount = 0;
                        foreach (var targetSimulation in orderSimulationList)
                        {
                            var currentSimulation = targetSimulation;

                            // Once the user cancels, the remaining simulations are not run, but
                            // each one is still reported as UserAborted, so every simulation ends
                            // in a final state.
                            if (parameter.Canceller.Token.IsCancellationRequested)
                            {
                                parameter.ForceStopAction(currentSimulation.Name, TestRunAbortType.UserAborted);
                                continue;
                            }
                            currentCount += 1;
                            // A separate source per simulation lets the countdown handed to the UI
                            // stop one run without cancelling the whole batch, while the
                            // registration below still lets a batch cancel stop it.
                            var countDownSource = new CancellationTokenSource();
                            try
                            {
                                // The lambda captures the variable, so after the finally block
                                // sets it to null, a later cancel of the outer token returns early
                                // instead of touching a disposed source.
                                parameter.Canceller.Token.Register(() =>
                                {
                                    if (countDownSource == null)
                                    {
                                        return;
                                    }
                                    if (countDownSource.IsCancellationRequested)
                                    {
                                        return;
                                    }
                                    countDownSource.Cancel();
                                });
                                // fastestElapsedTime is passed by ref and drops whenever this run
                                // finishes faster than any run so far.
                                ExecuteSimulationWithTerminationCheckUp(currentSimulation, ref fastestElapsedTime, originalElapsedTime, parameter, dba, countDownSource, options);
                            }
                            finally
                            {
                                if (countDownSource != null)
                                {
                                    countDownSource.Dispose();
                                    countDownSource = null;
                                }
                            }

                            // Only simulations that actually ran are counted, so the session's
                            // transaction is rolled back after the 10th, 20th and each further
                            // tenth of them.
                            if (currentCount % 10 == 0)
                            {
                                TransactionHelper.Rollback(dba);
                            }
                        }
                    }
                    finally
                    {
                        dba.SetCurrentSchema(dba.OriginalSchema);
                    }
                }
                finally
                {
                    if (!isSBTablesExisted)
                    {
                        DatabaseStatistics.IsFlagEnabled(dba, false);
                    }
                }
            }
        }
        /// <summary>
        /// Get the order of simulation list .
        /// </summary>
        private static IEnumerable<ISQLSimulation> OrderSimulationListByTestRunOrder(TestRunOrder testRunOrder, IEnumerable<ISQLSimulation> targetSimulationList)
        {
            // OrderBy is stable, so simulations with equal Cost keep their input order; any other
            // order falls through to List.Sort, which uses the simulation type's own default
            // comparison.
            if (testRunOrder == TestRunOrder.LowerCostFirst)
            {
                return targetSimulationList.OrderBy(c => c.Cost).ToList();
            }

            var sortedSimulationList = targetSimulationList.ToList();
            sortedSimulationList.Sort();
            return sortedSimulationList;
        }

        /// <summary>
        /// Returns the Original simulation plus the cheapest alternatives, chosen by the criteria
        /// mode and kept in the input list's order; AllAlternatives returns the input list itself.
        /// </summary>
        public static IList<ISQLSimulation> SelectAlternatives(ITestRunCriteria testRunCriteria, IList<ISQLSimulation> sqlSimulationList)
        {
            if (testRunCriteria.Mode == TestRunCriteriaMode.AllAlternatives)
            {
                return sqlSimulationList;
            }
            List<ISQLSimulation> targetSimulationList = new List<ISQLSimulation>();
            var originalSimulation = sqlSimulationList.SingleOrDefault(c => c.Type == PlanGenerationType.Original);
            targetSimulationList.Add(originalSimulation);

            var remainSimulationList = sqlSimulationList.Where(c => !c.Equals(originalSimulation));

            var takeCount = 0;
            // A mode with no case here leaves takeCount at 0, so only the Original is returned.
            switch (testRunCriteria.Mode)
            {
                case TestRunCriteriaMode.PercentageOfAlternatives:
                    // Rounds up, so some alternatives are taken whenever the percentage and the
                    // number of alternatives are both above zero: 25 percent of 7 gives 25 * 7 /
                    // 100.0 = 1.75, which becomes 2.
                    takeCount = (int)Math.Ceiling(testRunCriteria.PercentageOfAlternatives.PercentageValue.Value * remainSimulationList.Count() / 100.0);
                    break;
                case TestRunCriteriaMode.NumberOfAlternatives:
                    takeCount = testRunCriteria.NumberOfAlternatives.Value;
                    break;
            }

            // Take returns every item when takeCount exceeds the count, so asking for 10 of 4
            // alternatives gives all 4.
            remainSimulationList = remainSimulationList.OrderBy(c => c.Cost).Take(takeCount).ToList();

            if (!Licensing.CollectionHelpers.IsNullOrEmpty(remainSimulationList))
            {
                targetSimulationList.AddRange(remainSimulationList);
            }

            // Sorting by IndexOf puts the chosen simulations back in the positions they had in the
            // input list.
            return targetSimulationList.OrderBy(c => sqlSimulationList.IndexOf(c)).ToList();
        }
        /// <summary>
        /// Execute the original SQL to get the original statistic.
        /// </summary>
        /// <param name="bestSimulation"></param>
        /// <param name="parameter"></param>
        /// <param name="dba"></param>
        /// <param name="options"></param>
        /// <param name="fastestElapsedTime"></param>
        /// <param name="originalElapsedTime"></param>
        private static void GetOriginalCumulativeElapsedTime(ISQLSimulation bestSimulation, TestRunParameter parameter, DatabaseSession dba, ITestRunMultiOptions options, ref long fastestElapsedTime, out long originalElapsedTime)
        {
            // The out value is 0 while the Original runs, so a PercentageOfOriginal limit comes
            // out as 0 and becomes 2147483647, and a UserDefined retrieval always uses RunTimes
            // for it.
            originalElapsedTime = 0;
            var internalSource = new CancellationTokenSource();
            try
            {
                // Links the batch canceller to this run, so a user abort also stops the Original
                // run.
                parameter.Canceller.Token.Register(() =>
                {
                    if (internalSource == null)
                    {
                        return;
                    }
                    if (internalSource.IsCancellationRequested)
                    {
                        return;
                    }

                    internalSource.Cancel();
                });
                // The reverse link makes stopping the Original run cancel the whole batch and
                // disable the abort button, since no alternative can be measured without it;
                // passing true runs the callback on the captured SynchronizationContext, if there
                // is one.
                internalSource.Token.Register(() =>
                {
                    if (parameter.Canceller == null)
                    {
                        return;
                    }
                    if (parameter.Canceller.IsCancellationRequested)
                    {
                        return;
                    }
                    parameter.Canceller.Cancel();

                    parameter.CallBackAction.Invoke(typeof(DisableAbrotButton), new object[0]);
                }, true);

                ExecuteSimulationWithTerminationCheckUp(bestSimulation, ref fastestElapsedTime, originalElapsedTime, parameter, dba, internalSource, options);

                // Statistic stays null when the run was aborted, and originalElapsedTime then
                // stays 0.
                if (bestSimulation.Statistic != null)
                {
                    originalElapsedTime = bestSimulation.Statistic.ElapsedTime;
                }
            }
            finally
            {
                internalSource.Dispose();
                internalSource = null;
            }
        }
        /// <summary>
        /// Execute a SQL to get statistic and check if it should be terminated.
        /// </summary>
        /// <param name="currentSimulation"></param>
        /// <param name="elapsedTimeThreshold"></param>
        /// <param name="originalTime"></param>
        /// <param name="parameter"></param>
        /// <param name="dba"></param>
        /// <param name="countDownSource"></param>
        /// <param name="options"></param>
        private static void ExecuteSimulationWithTerminationCheckUp(ISQLSimulation currentSimulation, ref long elapsedTimeThreshold,
            long originalTime, TestRunParameter parameter, DatabaseSession dba, CancellationTokenSource countDownSource, ITestRunMultiOptions options)
        {
            // An edited SQL gets its estimated plan and object list refreshed before it runs.
            if (currentSimulation.IsSQLChanged)
            {
                GetRunnableSQL(dba, parameter, currentSimulation, parameter.ParsingSchema);
            }
            // This limit and the countdown source go only to the SetCurrentRunSimulation callback;
            // the run itself gets its delay from RunStatistic.Termination.TimeSpan.
            var originalLimit = GetSQLTerminateLimit(options.Termination, elapsedTimeThreshold,
                originalTime, currentSimulation.Type);
            var retrievalMultiTimes = GetRetrievalOption(options.Retrieval, currentSimulation.Type, originalTime);

            parameter.CallBackAction.Invoke(typeof(SetCurrentRunSimulation), currentSimulation.Name, countDownSource,
                   TestRunMode.RunAll, retrievalMultiTimes, options.Termination.Mode, originalLimit);
            ExecuteTestRunOneSimulation(dba, currentSimulation, currentSimulation.RunStatistic.Termination.TimeSpan,
                options.Mode, retrievalMultiTimes, countDownSource, parameter);


            if (currentSimulation.Statistic != null)
            {
                // A threshold of 0 means no run has finished yet, so the first statistic always
                // sets it; otherwise, with a threshold of 5000 and a run of 3200, it becomes 3200.
                if (currentSimulation.Statistic.ElapsedTime < elapsedTimeThreshold || elapsedTimeThreshold == 0)
                {
                    elapsedTimeThreshold = currentSimulation.Statistic.ElapsedTime;
                }
            }
        }

        /// <summary>
        ///  Get retrieve tiems.
        /// </summary>
        /// <param name="retrieval"></param>
        /// <param name="planGeneration"></param>
        /// <param name="cumulativeElapsedTime"></param>
        private static int GetRetrievalOption(IRunTimeRetrieval retrieval, PlanGenerationType planGeneration, long cumulativeElapsedTime)
        {
            // Picks how many times the SQL is run; every case not handled below gives 1.
            switch (retrieval.Method)
            {
                case RetrievalMethod.AllOnce:
                    return 1;
                case RetrievalMethod.OriginalTwiceOtherOnce:
                    return planGeneration == PlanGenerationType.Original ? 2 : 1;
                case RetrievalMethod.UserDefined:
                    {
                        // The reference time is multiplied by 1000 before the comparison: with a
                        // reference of 3, an original time of 2500 gives RunTimes and 4000 gives
                        // 1.
                        if (cumulativeElapsedTime <= retrieval.UserDefine.OriginalReferenceTime.Value * 1000)
                        {
                            return retrieval.UserDefine.RunTimes.Value;
                        }
                        return 1;
                    }
                default:
                    return 1;
            }
        }
        /// <summary>
        ///  Compute the SQL terminate cost on the parameter.
        /// </summary>
        /// <param name="criteria"></param>
        /// <param name="adjustedThreshold"></param>
        /// <param name="originalTime"></param>
        /// <param name="generationType"></param>
        private static long GetSQLTerminateLimit(ITerminationCriteria criteria, long adjustedThreshold,
            long originalTime, PlanGenerationType generationType)
        {
            // Works out the limit for the chosen mode; a result of 0 from any mode means no limit
            // and is returned as 2147483647.
            long orignalLimit = 0;
            switch (criteria.Mode)
            {
                case TerminationCriteriaMode.FastestSQL:
                    orignalLimit = adjustedThreshold;
                    break;
                case TerminationCriteriaMode.PercentageOfOriginal:
                    // Integer arithmetic truncates: an original time of 8000 at 150 percent gives
                    // 12000.
                    orignalLimit = (originalTime * criteria.PercentageOfOriginalTime.Value) / 100;
                    break;
                case TerminationCriteriaMode.UserDefinedTime:
                    // The cast drops fractions of a millisecond.
                    orignalLimit = (long)criteria.UserDefined.Time.TotalMilliseconds;
                    break;
                default:
                    orignalLimit = 0;
                    break;
            }
            if (orignalLimit == 0)
            {
                return 2147483647;
            }
            // FastestSQL returns the fastest time so far without the delay, and it does so for the
            // Original too.
            if (criteria.Mode == TerminationCriteriaMode.FastestSQL)
            {
                return orignalLimit;
            }
            // The Original only gets a limit under PercentageOfOriginal when
            // AllowTerminationOriginal is set, a flag read from UserDefined; otherwise it runs
            // without one.
            if (generationType == PlanGenerationType.Original)
            {
                if (criteria.Mode == TerminationCriteriaMode.PercentageOfOriginal)
                {
                    if (criteria.UserDefined.AllowTerminationOriginal)
                    {
                        return orignalLimit + (criteria.Delay.Value * 1000);
                    }
                }
                return 2147483647;
            }
            // The delay is multiplied by 1000 and added: a limit of 12000 with a delay of 2 gives
            // 14000.
            return orignalLimit + (criteria.Delay.Value * 1000);
        }

        /// <summary>
        /// Start to run SQL additionally and also catch the statistic information.
        /// </summary>
        /// <param name="dba"></param>
        /// <param name="simulation"></param>
        /// <param name="cancellationDelay"></param>
        /// <param name="currentMode"></param>
        /// <param name="retrievalMultiTimes"></param>
        /// <param name="countDownSource"></param>
        /// <param name="parameter"></param>
        private static void ExecuteTestRunOneSimulation(DatabaseSession dba, ISQLSimulation simulation, long cancellationDelay,
            TestRunExecuteMode currentMode, int retrievalMultiTimes, CancellationTokenSource countDownSource, TestRunParameter parameter)
        {
            try
            {
                // A run whose countdown already fired is not started; the reason travels in the
                // exception message and is parsed back into a TestRunAbortType by the catch below.
                if (countDownSource.Token.IsCancellationRequested)
                {
                    throw new OperationCanceledException(TestRunAbortType.TerminatedByCriteria.ToString());
                }
                parameter.CallBackAction.Invoke(typeof(UpdateSimulationRunStep), simulation.Name, TestRunStep.TestRunSQL);
                // Builds the statement to run from the simulation's SQL and the parameter's bind
                // variables, for the current mode.
                string sql = DatabaseStatistics.BuildStatement(dba, simulation.SQLScript, parameter.AllBindVariableNames, parameter.BindVariables, currentMode);

                PlanViewerSource planSource;
                PlanStatistic runStatistic;
                // The first callback reports an abort with its info, the second reports how many
                // times the SQL has run; the plan and statistic come back through the out
                // parameters.
                DatabaseStatistics.RunExecutionPlan(dba, sql, cancellationDelay, retrievalMultiTimes, countDownSource, (abortInfo) =>
                {
                    parameter.CallBackAction.Invoke(typeof(UpdateSimulationProperty), SimulationUpdatedMessage.Terminated, simulation.Name, abortInfo);

                }, (executedTimes) =>
                {
                    parameter.CallBackAction.Invoke(typeof(UpdateSimulationProperty), SimulationUpdatedMessage.RunTimes, simulation.Name, executedTimes);
                }, out planSource, out runStatistic);

                // The statistic and actual plan are sent before the Completed step, so the UI has
                // both when the step changes.
                parameter.CallBackAction.Invoke(typeof(UpdateSimulationProperty), SimulationUpdatedMessage.Statistic, simulation.Name, runStatistic);
                parameter.CallBackAction.Invoke(typeof(UpdateSimulationProperty), SimulationUpdatedMessage.ActualPlanViewData, simulation.Name, planSource);
                parameter.CallBackAction.Invoke(typeof(UpdateSimulationRunStep), simulation.Name, TestRunStep.Completed);
            }
            catch (OperationCanceledException ex)
            {
                parameter.ForceStopAction(simulation.Name, AbortTypeParser.Parse<TestRunAbortType>(ex.Message));
            }
            catch (Exception ex)
            {
                // Oracle errors are shown with their own message only; for other errors the inner
                // exception's message is put first, with a separator. Both kinds are rethrown, so
                // the batch loop stops while the finally blocks still restore the schema and the
                // flag.
                if (ex is IMOracleException)
                {
                    parameter.ForceStopAction(simulation.Name, TestRunAbortType.Other);
                    parameter.CallBackAction.Invoke(typeof(UpdateSimulationRunMessage), simulation.Name, ex.Message);
                    throw ex;
                }

                parameter.ForceStopAction(simulation.Name, TestRunAbortType.Other);
                var message = ex.Message;
                if (ex.InnerException != null)
                {
                    message = ex.InnerException.Message + Constants.Hints.C_SEPARATOR + message;
                }
                parameter.CallBackAction.Invoke(typeof(UpdateSimulationRunMessage), simulation.Name, message);
                throw ex;
            }
        }

        /// <summary>
        /// Refresh the estimated plan and the hinted objects of a changed simulation.
        /// </summary>
        /// <param name="dba"></param>
        /// <param name="parameter"></param>
        /// <param name="currentSimulation"></param>
        /// <param name="parserSchema"></param>
        private static void GetRunnableSQL(DatabaseSession dba, TestRunParameter parameter, ISQLSimulation currentSimulation, string parserSchema)
        {
            // Uses the caller's Canceller, so a user abort can also stop loading the estimated
            // plan.
            var targetPlanSource = LoadExecutionPlan(new PlanQueryContext(dba, parameter.PlanTableFullName, currentSimulation.SQLScript, parameter.ParsingSchema, parameter.Canceller));

            parameter.CallBackAction.Invoke(typeof(UpdateSimulationProperty), SimulationUpdatedMessage.EstimatePlanViewData, currentSimulation.Name, targetPlanSource);

            // Collects the leaf database objects of the SQL under the parsing schema and sends
            // them to the UI with the plan.
            var hintObjectWithHints = DbObjectFlattener.GetLeafDbObjects(parameter.Connection, currentSimulation.SQLScript, parserSchema, null, false);

            parameter.CallBackAction.Invoke(typeof(UpdateSimulationProperty), SimulationUpdatedMessage.DBObjects, currentSimulation.Name, hintObjectWithHints);
        }

        /// <summary>
        /// Get target SQL information.
        /// </summary>
        public static PlanViewerSource LoadExecutionPlan(object parameterObject)
        {
            // Takes an untyped argument and casts it to PlanQueryContext; the two out values from
            // the plan helper become the returned PlanViewerSource.
            var parameter = (PlanQueryContext)parameterObject;

            string selectionInfo;
            IEnumerable<Zallevio.ControlLibrary.ExecutionPlanViewer.Model.PlanStep> tempPlanSteps;
            OraclePlanHelper.GetEstimatePlan(parameter.Helper, parameter.PlanTableFullName, parameter.SQLText, parameter.ParsingSchema, out selectionInfo, out tempPlanSteps, parameter.CancellationToken);
            return new PlanViewerSource(selectionInfo, tempPlanSteps);
        }
    }
}
