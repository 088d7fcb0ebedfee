/*
 * Handles two single-run jobs on one database session. RunScenario drives CandidateAnalyzer and
 * filters each candidate SQL through a callback: the callback loads the estimated plan with a 60
 * second timeout and keeps the SQL only when its plan is new. It stops early once a set number of
 * scenarios is accepted. RunTestRun runs one simulation without a termination limit, using the
 * same statistics-flag and schema steps as the batch path.
 */
using System;
using System.Linq;
using PlanAnalysis;
using System.Threading;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;
using Zallevio.Infrastructure.Business;
using Zallevio.Module.Common.Business.DataModel;
using Zallevio.SQLTuning.Business.TestRun;
using Zallevio.SQLTuning.Interfaces;

namespace App.Content
{
    public partial class SimulationRunner
    {
        /// <summary>
        /// Search the SQL scenarios and keep those with a new execution plan.
        /// </summary>
        public static void RunScenario(object parameterObject)
        {
            var session = (TuningSession)parameterObject;
            try
            {
                using (var dba = new DatabaseSession(session.Connection))
                {
                    var planCount = 0;
                    var scenarioCount = 0;
                    var acceptedCount = 0;

                    // The filter returns true to accept a candidate, and false when the search was
                    // cancelled, the plan timed out or the plan is not new; the counters are
                    // captured and survive across calls.
                    SqlHandler processScenario = sql =>
                    {
                        if (session.Canceller.IsCancellationRequested)
                        {
                            return false;
                        }

                        scenarioCount += 1;
                        session.UpdateTotalSQLScenariosFound(scenarioCount);

                        PlanViewerSource planSource = null;
                        var timeoutSource = new CancellationTokenSource();
                        // Lets a session cancel stop the plan load at once through the same source
                        // that the timeout uses.
                        var registration = session.Canceller.Token.Register(() =>
                        {
                            var source = timeoutSource;
                            if (source == null)
                            {
                                return;
                            }
                            source.Cancel();
                        });
                        Timer timer = null;
                        try
                        {
                            // A one-shot timer, with no period, cancels the source after 60000 ms;
                            // the plan query sees that through the PlanQueryContext.
                            timer = new Timer(state => ((CancellationTokenSource)state).Cancel(), timeoutSource, 60000, Timeout.Infinite);
                            planSource = LoadExecutionPlan(new PlanQueryContext(dba, session.PlanTable, sql, session.ParsingSchema, timeoutSource));
                        }
                        catch (OperationCanceledException)
                        {
                            // A timed-out or cancelled plan just rejects this candidate; the
                            // finally block still runs, and planCount is not increased.
                            return false;
                        }
                        finally
                        {
                            registration.Dispose();
                            if (timer != null)
                            {
                                using (var timerDone = new ManualResetEvent(false))
                                {
                                    // Dispose(WaitHandle) returns true and signals once any timer
                                    // callback still running has finished, so the wait keeps the
                                    // callback from touching the source after it is disposed
                                    // below.
                                    if (timer.Dispose(timerDone))
                                    {
                                        timerDone.WaitOne();
                                    }
                                }
                            }
                            timeoutSource.Dispose();
                            timeoutSource = null;
                        }

                        planCount += 1;
                        // Every 50 loaded plans the session's transaction is rolled back and the
                        // count starts again.
                        if (planCount >= 50)
                        {
                            TransactionHelper.Rollback(dba);
                            planCount = 0;
                        }

                        // Counts every scenario found, including rejected ones, so the plan table
                        // is cleaned at the 100th, 200th and each further hundredth scenario.
                        if (scenarioCount % 100 == 0)
                        {
                            OraclePlanHelper.CleanPlanTable(dba, session.PlanTableType, session.PlanTable);
                        }

                        if (!session.CheckPlanUniqueness(planSource))
                        {
                            return false;
                        }

                        session.AddNewScenario(sql, planSource);
                        acceptedCount += 1;
                        // Cancelling the session canceller stops Tune, which gets the same
                        // canceller, and makes any later filter call return false.
                        if (session.IsLimited)
                        {
                            if (acceptedCount >= session.LimitedCount)
                            {
                                session.Canceller.Cancel();
                            }
                        }
                        return true;
                    };

                    new CandidateAnalyzer { Filter = processScenario }.Tune(session.OriginalSQL, session.Blocks, session.Options, session.Canceller);
                }

                return;
            }
            catch (OperationCanceledException)
            {
                return;
            }
            finally
            {
                // An aborted session rethrows the cancellation to the caller from finally, even
                // though the catch above swallowed it.
                if (session.IsAborted)
                {
                    session.Canceller.Token.ThrowIfCancellationRequested();
                }

                session = null;
            }
        }

        public static void RunTestRun(object parameterObject)
        {
            var parameter = (TestRunParameter)parameterObject;
            var options = (ITestRunSingleOptions)parameter.Options;
            try
            {
                // First throws when the list is empty; only the first simulation is run.
                var simulation = parameter.ListSQLSimulation.First();
                // RunOnce runs the SQL once; any other method uses MultiTimes.
                var retrievalMultiTimes = options.Retrieval.Method == SingleRetrievalMethod.RunOnce ? 1 : options.Retrieval.MultiTimes.Value;
                using (var dba = new DatabaseSession(parameter.Connection))
                {
                    var isSBTablesExisted = DatabaseStatistics.CheckRecordExists(dba);
                    try
                    {
                        parameter.Canceller.Token.ThrowIfCancellationRequested();

                        if (simulation.IsSQLChanged)
                        {
                            GetRunnableSQL(dba, parameter, simulation, parameter.ParsingSchema);
                        }

                        // Passes the caller's Canceller itself as the countdown source, with
                        // WithoutTermination and 2147483647 as the limit, so only a user abort
                        // stops this run.
                        parameter.CallBackAction.Invoke(typeof(SetCurrentRunSimulation), simulation.Name, parameter.Canceller,
                            TestRunMode.RunSingle, retrievalMultiTimes, TerminationCriteriaMode.WithoutTermination, 2147483647);

                        // Statistics are enabled only after the plan refresh and the callback, and
                        // only when the records were missing; the finally block switches the flag
                        // off again.
                        if (!isSBTablesExisted)
                        {
                            DatabaseStatistics.IsFlagEnabled(dba, true);
                            DatabaseStatistics.IsStatisticsEnabled(dba, Zallevio.Module.Common.Business.DataModel.StatisticsLevel.All);
                        }

                        parameter.Canceller.Token.ThrowIfCancellationRequested();

                        dba.SetCurrentSchema(parameter.ParsingSchema);
                        try
                        {
                            ExecuteTestRunOneSimulation(dba, simulation, simulation.RunStatistic.Termination.TimeSpan,
                            options.Mode, retrievalMultiTimes, parameter.Canceller, parameter);
                        }
                        finally
                        {
                            dba.SetCurrentSchema(dba.OriginalSchema);
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        // Mainly catches the ThrowIfCancellationRequested checks, because
                        // ExecuteTestRunOneSimulation handles its own cancellation; either way the
                        // run is reported as TerminatedByCriteria.
                        parameter.ForceStopAction(simulation.Name, TestRunAbortType.TerminatedByCriteria);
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
            finally
            {
                parameter = null;
            }
        }
    }
}
