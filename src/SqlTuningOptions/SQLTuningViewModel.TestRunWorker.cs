/*
 * Supplies the small state objects that the simulation view model's test runs use: name and
 * plan-type predicates over SQLSimulation, plus the objects that start a run, chain a second run
 * and report errors. StartWorkContext.PrepareTestRun builds the first parameter, and StartTestRun
 * starts a task whose continuation, OnTestRunCompleted, either starts a multi-alternatives run
 * built from that parameter or hands the task to HandleTaskNotCompleted. Failures go through one
 * of two reporter objects, which are sent to the UI synchronization context to show, log and end
 * the work. MultiAlternativesContext registers an abort action, then brackets the service run with
 * progress start and end calls.
 */
namespace SqlTuningOptions
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Zallevio.Infrastructure.Applications.DataModel;
    using Zallevio.Infrastructure.Interface;
    using Zallevio.Module.Common.Applications.ViewModels;
    using Zallevio.Module.Common.Interface;
    using Zallevio.SQLTuning.Applications.Views;
    using Zallevio.SQLTuning.Business.TestRun;
    using Zallevio.SQLTuning.Domain.DataModels;
    using Zallevio.SQLTuning.Interfaces;

    /// <summary>
    /// Simulation View Model
    /// </summary>
    internal partial class SQLTuningViewModel : BaseZallevioViewModelWithDataModel<ISQLTuningView, SQLTuningDataModel>, IToolBarPageView
    {
        private sealed partial class NameHolder
        {
            /// <summary>
            /// True only when the simulation's Name equals SimulationName by ordinal,
            /// case-sensitive string comparison; two null names also match.
            /// </summary>
            internal bool MatchesName(SQLSimulation simulation)
            {
                return simulation.Name == SimulationName;
            }
        }

        /// <summary>
        /// Carries one simulation name so that its method can act as a predicate over simulations;
        /// SimulationName must be assigned before the method is called.
        /// </summary>
        private sealed class SimulationNameFilter
        {
            public string SimulationName;

            internal bool MatchesSimulationName(SQLSimulation simulation)
            {
                return simulation.Name == SimulationName;
            }
        }

        /// <summary>
        /// Same name test as the other holders, kept on its own object so each holds a separate
        /// SimulationName value.
        /// </summary>
        private sealed class MessageContext
        {
            public string SimulationName;

            internal bool MatchesName(SQLSimulation simulation)
            {
                return simulation.Name == SimulationName;
            }
        }

        private sealed class PlanUpdateContext
        {
            public string SimulationName;

            internal bool MatchesName(SQLSimulation simulation)
            {
                return simulation.Name == SimulationName;
            }
        }

        /// <summary>
        /// The same instance must carry the whole sequence, because PrepareTestRun fills
        /// TestRunParameter and OnTestRunCompleted later copies its fields; ViewModel and UiContext
        /// must be set first.
        /// </summary>
        private sealed class StartWorkContext
        {
            public TestRunMultiAlternativesParameter TestRunParameter;
            public SynchronizationContext UiContext;
            public SQLTuningViewModel ViewModel;
            public Action<Task> ContinuationAction;

            /// <summary>
            /// Builds the parameter from DataModel.ListSQLSimulation with a scope read from
            /// embedded data; on a null result it returns an embedded flag and leaves the selected
            /// panel unchanged, otherwise it switches the panel first and returns a different
            /// embedded flag.
            /// </summary>
            internal bool PrepareTestRun()
            {
                TestRunParameter = ViewModel.BuildMultiAlternativesParameter(ViewModel.DataModel.ListSQLSimulation, (TestRunScope)EmbeddedDataReader.ReadInt32(1084), UiContext);
                if (TestRunParameter == null)
                {
                    return EmbeddedDataReader.ReadInt32(1088) != 0;
                }

                ViewModel.SelectedPanelName = (UIPanelControlName)EmbeddedDataReader.ReadInt32(1092);
                return EmbeddedDataReader.ReadInt32(1096) != 0;
            }

            /// <summary>
            /// The continuation delegate is created once and cached in ContinuationAction, so a
            /// repeated call attaches the same delegate; any exception from creating, starting or
            /// chaining the task is reported synchronously, and Send blocks until the error is
            /// shown, logged and the work ended.
            /// </summary>
            internal void StartTestRun()
            {
                try
                {
                    Task task = ViewModel.CreateTestRunTask(UiContext);
                    task.Start();
                    if (ContinuationAction == null)
                    {
                        ContinuationAction = new Action<Task>(OnTestRunCompleted);
                    }
                    // The continuation runs whatever the task's outcome; OnTestRunCompleted
                    // decides from task.Status.
                    task.ContinueWith(ContinuationAction);
                }
                catch (Exception ex)
                {
                    ContinuationErrorReporter reporter = new ContinuationErrorReporter();
                    reporter.Owner = this;
                    reporter.Error = ex;
                    UiContext.Send(new SendOrPostCallback(reporter.ReportContinuationError), null);
                }
            }

            internal void OnTestRunCompleted(Task task)
            {
                // Only a status equal to the embedded value leads to the second run; every other
                // status goes to HandleTaskNotCompleted.
                if ((int)task.Status == EmbeddedDataReader.ReadInt32(1100))
                {
                    try
                    {
                        IList<ISQLSimulation> simulations = ViewModel.GetSimulationsForScope((TestRunScope)EmbeddedDataReader.ReadInt32(1104));
                        // Reuses the first run's connection, plan table, bind variables, options,
                        // callbacks, canceller, context and both elapsed times, but takes a fresh
                        // simulation list for the embedded scope and the view model's current
                        // ParsingSchema.
                        TestRunMultiAlternativesParameter parameter = new TestRunMultiAlternativesParameter(
                            TestRunParameter.Connection,
                            TestRunParameter.PlanTableFullName,
                            simulations,
                            ViewModel.ParsingSchema,
                            TestRunParameter.AllBindVariableNames,
                            TestRunParameter.BindVariables,
                            TestRunParameter.Options,
                            TestRunParameter.ForceStopAction,
                            TestRunParameter.CallBackAction,
                            TestRunParameter.Canceller,
                            TestRunParameter.Context,
                            TestRunParameter.FastestElapsedTime,
                            TestRunParameter.OrignalElapsedTime);
                        ViewModel.StartMultiAlternativesRun(parameter);
                    }
                    catch (Exception ex)
                    {
                        // This runs on the continuation's thread, so the error is sent to
                        // UiContext to be shown there.
                        ExecutionErrorReporter reporter = new ExecutionErrorReporter();
                        reporter.Owner = this;
                        reporter.Error = ex;
                        UiContext.Send(new SendOrPostCallback(reporter.ReportExecutionError), null);
                    }
                }
                else
                {
                    ViewModel.HandleTaskNotCompleted(task);
                }
            }
        }

        /// <summary>
        /// Handles failures of the chained run: it shows the error, logs it with an embedded
        /// category and the connection name, and only then calls EndWork.
        /// </summary>
        private sealed class ExecutionErrorReporter
        {
            public Exception Error;
            public StartWorkContext Owner;

            internal void ReportExecutionError(object state)
            {
                Owner.ViewModel.ShowError(Error);
                Diagnostics2.ErrorLogger.LogError(Error, (ErrorCategory)EmbeddedDataReader.ReadInt32(1108), Owner.ViewModel.ConnectionNode.Model.Connection.Name);
                Owner.ViewModel.EndWork();
            }
        }

        /// <summary>
        /// Same steps as ExecutionErrorReporter, but for failures while starting the task, and
        /// logged under a different embedded category.
        /// </summary>
        private sealed class ContinuationErrorReporter
        {
            public Exception Error;
            public StartWorkContext Owner;

            internal void ReportContinuationError(object state)
            {
                Owner.ViewModel.ShowError(Error);
                Diagnostics2.ErrorLogger.LogError(Error, (ErrorCategory)EmbeddedDataReader.ReadInt32(1112), Owner.ViewModel.ConnectionNode.Model.Connection.Name);
                Owner.ViewModel.EndWork();
            }
        }

        private sealed class MultiAlternativesContext
        {
            public TestRunMultiAlternativesParameter TestRunParameter;
            public SQLTuningViewModel ViewModel;
            public Action CompletionAction;
            public SendOrPostCallback PostCallback;

            /// <summary>
            /// Sending ScheduleAbort synchronously registers the abort action before the run
            /// begins; the finally block sends OnTestRunCancelled and ends progress even when the
            /// service throws, and the exception still propagates afterwards.
            /// </summary>
            internal void ExecuteTestRun(object state)
            {
                SynchronizationContext context = TestRunParameter.Context;
                if (PostCallback == null)
                {
                    PostCallback = new SendOrPostCallback(ScheduleAbort);
                }
                context.Send(PostCallback, null);
                ViewModel.BeginProgress(TestRunParameter.ListSQLSimulation.Count);
                try
                {
                    TestRunService.StartMultiAlternativesRun(state);
                }
                finally
                {
                    TestRunParameter.Context.Send(new SendOrPostCallback(ViewModel.OnTestRunCancelled), null);
                    ViewModel.EndProgress(TestRunParameter.Context);
                }
            }

            /// <summary>
            /// Creates the AbortTestRun delegate once and registers it with the view model, so that
            /// invoking it calls TestRunParameter.Abort.
            /// </summary>
            internal void ScheduleAbort(object state)
            {
                if (CompletionAction == null)
                {
                    CompletionAction = new Action(AbortTestRun);
                }
                ViewModel.RegisterAbortAction(CompletionAction);
            }

            internal void AbortTestRun()
            {
                TestRunParameter.Abort();
            }
        }

        /// <summary>
        /// Equality test on PlanGenerationType, so only simulations of exactly this plan type
        /// match.
        /// </summary>
        private sealed class PlanNameContext
        {
            public PlanGenerationType PlanType;

            internal bool MatchesPlanType(SQLSimulation simulation)
            {
                return simulation.Type == PlanType;
            }
        }

        private sealed class PlanCreationContext
        {
            public PlanGenerationType PlanType;

            internal bool MatchesPlanTypeFilter(SQLSimulation simulation)
            {
                return simulation.Type == PlanType;
            }
        }

        /// <summary>
        /// Holds a single options reference.
        /// </summary>
        private sealed class CriteriaClosure
        {
            public SqlTuningOptions2 Options;
        }

        private sealed class NavigationNodeCapture
        {
            public BaseNavigationNodeData NavigationNode;
        }
    }
}
