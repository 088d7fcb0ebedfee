/*
 * These nested classes carry state into callbacks for loading execution plans, starting test runs
 * and reporting errors on a captured synchronization context. PlanRunState handles a finished
 * plan-loading task. It releases its busy scope and cancellation source, hides progress or shows
 * an error depending on the task status, and merges a successful plan into a simulation. Its bool
 * result then decides in InvokeOnSuccess whether the completion action runs. TaskStartState starts
 * the compare-plan task and, if starting throws, sends an ExceptionReportState to the captured
 * context. Many checks compare against integers read from EmbeddedDataReader rather than literals
 * written in the source.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;
using Zallevio.Infrastructure.Business;
using Zallevio.Infrastructure.Interface;
using Zallevio.Module.Common.Applications.ViewModels;
using Zallevio.SQLTuning.Applications.Views;
using Zallevio.SQLTuning.Business.TestRun;
using Zallevio.SQLTuning.Domain.DataModels;
using Zallevio.SQLTuning.Interfaces;

namespace SqlTuningOptions
{
    internal partial class SQLTuningViewModel : BaseZallevioViewModelWithDataModel<ISQLTuningView, SQLTuningDataModel>, IToolBarPageView
    {
        private bool IsConnectionUser(DatabaseUser x)
        {
            // Both names are upper-cased with the invariant culture, so the match ignores case and
            // does not depend on the current culture.
            return x.UserName.ToUpperInvariant() == this.ConnectionNode.Model.Connection.User.ToUpperInvariant();
        }

        /// <summary>
        /// Each type or limited-flag test below reads its comparison value from EmbeddedDataReader
        /// on every call, so the value is not fixed at compile time.
        /// </summary>
        [Serializable]
        private sealed class PredicateCache
        {
            public static readonly SQLTuningViewModel.PredicateCache Instance = new SQLTuningViewModel.PredicateCache();
            public static Func<SQLSimulation, bool> StatisticPredicate1;
            public static Func<SQLSimulation, bool> StatisticPredicate2;
            public static Func<SQLSimulation, bool> StatisticPredicate3;
            public static Func<ISQLSimulation, bool> InterfaceStatisticPredicate;
            public static Func<ISQLSimulation, long> ElapsedTimeSelector;
            public static Func<ISQLSimulation, bool> InterfaceTypePredicate;
            public static Func<SQLSimulation, bool> LimitedPredicate1;
            public static Func<SQLSimulation, bool> LimitedPredicate2;
            public static Func<SQLSimulation, bool> LimitedPredicate3;
            public static Func<SQLSimulation, bool> StatisticPredicate4;
            public static Func<SQLSimulation, bool> TypePredicate1004;
            public static Func<SQLSimulation, bool> TypePredicate1008;

            internal bool HasStatistic(SQLSimulation simulation) => simulation.Statistic != null;

            /// <summary>
            /// Type is cast to int, so the comparison uses the enum's underlying value.
            /// </summary>
            internal bool IsTypeCode1004(SQLSimulation simulation) => (int)simulation.Type == EmbeddedDataReader.ReadInt32(1004);

            internal bool IsTypeCode1008(SQLSimulation simulation) => (int)simulation.Type == EmbeddedDataReader.ReadInt32(1008);

            internal bool HasInterfaceStatistic(ISQLSimulation simulation) => simulation.Statistic != null;

            /// <summary>
            /// Statistic must be non-null here, because dereferencing a null Statistic throws;
            /// HasInterfaceStatistic is the matching check.
            /// </summary>
            internal long GetElapsedTime(ISQLSimulation simulation) => simulation.Statistic.ElapsedTime;

            internal bool IsTypeCode1012(ISQLSimulation simulation) => (int)simulation.Type == EmbeddedDataReader.ReadInt32(1012);

            internal bool IsTypeCode1016(SQLSimulation simulation) => (int)simulation.Type == EmbeddedDataReader.ReadInt32(1016);

            internal bool HasStatisticValue(SQLSimulation simulation) => simulation.Statistic != null;

            /// <summary>
            /// IsLimited is mapped to 1 or 0 before it is compared with the value that was read.
            /// </summary>
            internal bool IsLimitedCode1020(SQLSimulation simulation) => (simulation.IsLimited ? 1 : 0) == EmbeddedDataReader.ReadInt32(1020);

            internal bool IsLimitedCode1024(SQLSimulation simulation) => (simulation.IsLimited ? 1 : 0) == EmbeddedDataReader.ReadInt32(1024);

            internal bool IsLimitedCode1028(SQLSimulation simulation) => (simulation.IsLimited ? 1 : 0) == EmbeddedDataReader.ReadInt32(1028);

            internal bool HasStatisticSimulation(SQLSimulation simulation) => simulation.Statistic != null;
        }

        /// <summary>
        /// Holds one plan-loading run: the alternative name, an optional target simulation, the
        /// owner, its cancellation source and busy scope, and an optional completion action and
        /// continuation condition.
        /// </summary>
        private sealed class PlanRunState
        {
            public string AlternativeName;
            public SQLSimulation Simulation;
            public SQLTuningViewModel Owner;
            public CancellationTokenSource Cancellation;
            public WorkScope BusyScope;
            public Action OnCompleted;
            public Func<bool> ContinueWhen;

            /// <summary>
            /// Call this only before HandlePlanResult runs, because that method disposes the source
            /// and cancelling a disposed CancellationTokenSource throws ObjectDisposedException.
            /// </summary>
            internal void Cancel() => this.Cancellation.Cancel();

            /// <summary>
            /// Runs as the continuation of the plan task; its return value is the Result that
            /// InvokeOnSuccess later reads.
            /// </summary>
            internal bool HandlePlanResult(Task<PlanViewerSource> task)
            {
                try
                {
                    // Runs before any status check, so the SQLs are purged and the busy scope and
                    // cancellation source are released whatever the task outcome.
                    this.Owner.PurgeSQLs();
                    this.BusyScope.Dispose();
                    this.Cancellation.Dispose();
                    // The first two status branches both hide progress; the second also shows the
                    // message of the task exception's inner exception.
                    if ((int)task.Status == EmbeddedDataReader.ReadInt32(1032))
                    {
                        this.Owner.HideProgress();
                    }
                    else if ((int)task.Status == EmbeddedDataReader.ReadInt32(1036))
                    {
                        this.Owner.HideProgress();
                        this.Owner.MessageService.ShowError(this.Owner.ShellService.ShellView, task.Exception.InnerException.Message);
                    }
                    // This is a separate if, not an else branch, so this status is checked
                    // whatever the earlier branches did.
                    if ((int)task.Status == EmbeddedDataReader.ReadInt32(1040))
                    {
                        PlanViewerSource result = task.Result;
                        // When no simulation was supplied, the plan is merged into the data
                        // model's original simulation.
                        SQLSimulation simulation = this.Simulation == null ? this.Owner.DataModel.OriginalSimulation : this.Simulation;
                        this.Owner.MergeExecutionPlan(simulation, this.AlternativeName, result);
                        // With no ContinueWhen delegate the result is a value read from
                        // EmbeddedDataReader; otherwise the delegate decides.
                        if (this.ContinueWhen == null)
                            return EmbeddedDataReader.ReadInt32(1044) != 0;
                        return this.ContinueWhen();
                    }
                    return EmbeddedDataReader.ReadInt32(1048) != 0;
                }
                catch (Exception ex)
                {
                    // Any exception during handling is shown to the user and logged with the
                    // connection name, and a read value is returned instead of rethrowing.
                    this.Owner.HideProgress();
                    this.Owner.ShowExceptionMessage(ex);
                    Diagnostics2.ErrorLogger.Log(ex, (ErrorCategory)EmbeddedDataReader.ReadInt32(1052), this.Owner.ConnectionNode.Model.Connection.Name);
                    return EmbeddedDataReader.ReadInt32(1056) != 0;
                }
            }

            internal void InvokeOnSuccess(Task<bool> task)
            {
                // Reading Result rethrows if the preceding continuation faulted; otherwise
                // OnCompleted runs only on a true result and only when it is set.
                if (!task.Result)
                    return;
                Action action = this.OnCompleted;
                if (action == null)
                    return;
                action();
            }
        }

        private sealed class TaskStartState
        {
            /// <summary>
            /// The context captured when the work began; failures are marshalled back to it.
            /// </summary>
            public SynchronizationContext SyncContext;
            public SQLTuningViewModel Owner;

            internal void StartWorker()
            {
                try
                {
                    Task task = this.Owner.StartCompareExecutionPlanTask(this.SyncContext);
                    // Start would throw on a task that had already started, so
                    // StartCompareExecutionPlanTask must return an unstarted task;
                    // OnSaveTaskCompleted is attached before it runs.
                    task.ContinueWith(new Action<Task>(this.Owner.OnSaveTaskCompleted));
                    task.Start();
                }
                catch (Exception ex)
                {
                    SQLTuningViewModel.ExceptionReportState report = new SQLTuningViewModel.ExceptionReportState();
                    report.Parent = this;
                    Exception e = ex;
                    report.Error = e;
                    // Send blocks until ReportFailure has run on the captured context, so the
                    // error UI is shown on that context's thread.
                    this.SyncContext.Send(new SendOrPostCallback(report.ReportFailure), null);
                }
            }
        }

        private sealed class ExceptionReportState
        {
            public Exception Error;
            public SQLTuningViewModel.TaskStartState Parent;

            internal void ReportFailure(object state)
            {
                this.Parent.Owner.ShowExceptionMessage(this.Error);
                Diagnostics2.ErrorLogger.Log(this.Error, (ErrorCategory)EmbeddedDataReader.ReadInt32(1060), this.Parent.Owner.ConnectionNode.Model.Connection.Name);
                // EndWork runs last, after the error has been shown and logged.
                this.Parent.Owner.EndWork();
            }
        }

        private sealed class ProgressState
        {
            public ProgressNotifier Source;
            public SQLTuningViewModel Owner;
            public SendOrPostCallback PostCallback;
            public Action OnDone;

            internal void RunProgress(object state)
            {
                // The busy dialog is shown synchronously on the notifier's context before the run
                // begins; the callback is created once and reused through the null-coalescing
                // assignment.
                this.Source.Context.Send(this.PostCallback ?? (this.PostCallback = new SendOrPostCallback(this.ShowBusy)), null);
                this.Owner.SetProgressMessage(StringResources.ProgressBar_ExploringSQLAlternatives);
                try
                {
                    TestRunService.Execute(state);
                }
                finally
                {
                    // Placed in finally so that WaitForProgressComplete runs even when Execute
                    // throws.
                    this.Owner.WaitForProgressComplete(this.Source.Context);
                }
            }

            /// <summary>
            /// The action given to the dialog refreshes the notifier's progress; it is created once
            /// and cached in OnDone.
            /// </summary>
            internal void ShowBusy(object state) => this.Owner.ShowProgressDialog(this.OnDone ?? (this.OnDone = new Action(this.RefreshView)));

            internal void RefreshView() => this.Source.ShowProgress();
        }

        private sealed class ErrorMessageState
        {
            public string Detail;
            public SQLTuningViewModel Owner;

            /// <summary>
            /// Formats a resource format string with the general error message and Detail as its
            /// two arguments, then shows the result over the shell view.
            /// </summary>
            internal void ShowFailure(object state) => this.Owner.MessageService.ShowError(this.Owner.ShellService.ShellView, string.Format(ResourceStringReader.ReadString(5827), StringResources.ErrMessage, this.Detail));
        }

        private sealed class PlanFilter
        {
            public IEnumerable<PlanStep> PlanSteps;

            internal bool MatchesPlan(SQLSimulation simulation)
            {
                // A simulation without estimated plan data returns a read constant; otherwise the
                // result depends on how EstimatePlanViewData implements Equals against PlanSteps.
                return simulation.EstimatePlanViewData != null ? simulation.EstimatePlanViewData.Equals(this.PlanSteps) : EmbeddedDataReader.ReadInt32(1064) != 0;
            }
        }

        private sealed class TestRunState
        {
            public TestRunParameter Parameter;
            public SQLTuningViewModel Owner;
            public Action OnAbort;

            /// <summary>
            /// When BuildSingleTestRunParameter returns null, a read value is returned and no
            /// progress dialog is shown.
            /// </summary>
            internal bool StartRun()
            {
                this.Parameter = this.Owner.BuildSingleTestRunParameter();
                if (this.Parameter == null)
                    return EmbeddedDataReader.ReadInt32(1068) != 0;
                // Cancelling the dialog aborts the built parameter through AbortRun.
                this.Owner.ShowProgressDialog(this.OnAbort ?? (this.OnAbort = new Action(this.AbortRun)));
                return EmbeddedDataReader.ReadInt32(1072) != 0;
            }

            /// <summary>
            /// Parameter is set only by StartRun, so this relies on StartRun having produced a
            /// non-null parameter.
            /// </summary>
            internal void AbortRun() => this.Parameter.Abort();

            internal void ApplyResult()
            {
                // Uses whichever simulation is selected when ApplyResult runs, not when StartRun
                // ran.
                SQLSimulation selectedSimulation = this.Owner.SelectedSimulation;
                this.Owner.StartTestRun(selectedSimulation, this.Parameter);
            }
        }

        private sealed class AbortState2
        {
            public TestRunParameter Parameter;

            internal void AbortParameter() => this.Parameter.Abort();
        }

        private sealed class SimulationRunState
        {
            public SQLSimulation Simulation;
            public SQLTuningViewModel Owner;
            public TestRunParameter Parameter;

            internal void CompleteCancel(Task task)
            {
                // The parameter's canceller is disposed before completion is reported for this
                // simulation.
                this.Parameter.Canceller.Dispose();
                this.Owner.OnTestRunCompleted(task, this.Simulation);
            }
        }

        private sealed class AbortState
        {
            public string SimulationName;

            /// <summary>
            /// Plain string equality, so the match is ordinal and case-sensitive.
            /// </summary>
            internal bool MatchesName(SQLSimulation simulation) => simulation.Name == this.SimulationName;
        }

        private sealed class ErrorReportState
        {
            public string Detail;
            public SQLTuningViewModel Owner;

            /// <summary>
            /// Produces the same formatted error text as ErrorMessageState.
            /// </summary>
            internal void ShowError(object state) => this.Owner.MessageService.ShowError(this.Owner.ShellService.ShellView, string.Format(ResourceStringReader.ReadString(5827), StringResources.ErrMessage, this.Detail));
        }

        private sealed class ConfirmState
        {
            public TestRunMultiAlternativesParameter Result;
            public SQLTuningViewModel.RunRequest Holder;

            internal bool HasResult()
            {
                // Builds the multi-alternatives parameter from the request's simulations, scope
                // and context, and stores it in Result for ApplyAlternatives to use.
                this.Result = this.Holder.State.Owner.BuildMultiAlternativesParameter(this.Holder.State.Simulations, this.Holder.State.Alternatives, this.Holder.SyncContext);
                if (this.Result == null)
                    return EmbeddedDataReader.ReadInt32(1076) != 0;
                return EmbeddedDataReader.ReadInt32(1080) != 0;
            }

            /// <summary>
            /// Depends on HasResult having run first, because Result is only assigned there.
            /// </summary>
            internal void ApplyAlternatives() => this.Holder.State.Owner.StartMultiAlternativesRun(this.Result);
        }

        private sealed class AlternativeErrorState
        {
            public string Detail;
            public SQLTuningViewModel Owner;

            /// <summary>
            /// Uses the same format string and arguments as the other error holders.
            /// </summary>
            internal void ShowError(object state) => this.Owner.MessageService.ShowError(this.Owner.ShellService.ShellView, string.Format(ResourceStringReader.ReadString(5827), StringResources.ErrMessage, this.Detail));
        }

        private sealed partial class NameHolder
        {
            public string SimulationName;
        }

        /// <summary>
        /// Holds the inputs of a multi-alternative run: the simulations, the test run scope and the
        /// owning view model.
        /// </summary>
        private sealed class AlternativesState
        {
            public IList<SQLSimulation> Simulations;
            public TestRunScope Alternatives;
            public SQLTuningViewModel Owner;
        }

        /// <summary>
        /// Pairs the alternatives state with the synchronization context that ConfirmState passes
        /// on when it builds the parameter.
        /// </summary>
        private sealed class RunRequest
        {
            public SynchronizationContext SyncContext;
            public SQLTuningViewModel.AlternativesState State;
        }
    }
}
