/*
 * Runs SQL test runs of one or more simulations on a background task and reports back to the UI.
 * Each run builds a parameter object holding the connection, plan table name, bind variables, the
 * options chosen in a dialog, an abort callback, an update callback, a new cancellation source and
 * the caller's SynchronizationContext. The single path builds with BuildSingleTestRunParameter and
 * starts with StartTestRun, while the selected and all paths go through RunSimulations and
 * BuildMultiAlternativesParameter. The code calls StartWork before building, and each early exit
 * after that calls EndWork. DataModel.Options is overwritten by every confirmed dialog.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SqlTuningOptions
{
    partial class SQLTuningViewModel : Zallevio.Module.Common.Applications.ViewModels.BaseZallevioViewModelWithDataModel<Zallevio.SQLTuning.Applications.Views.ISQLTuningView, Zallevio.SQLTuning.Domain.DataModels.SQLTuningDataModel>, Zallevio.Infrastructure.Interface.IToolBarPageView
    {
        /// <summary>
        /// The parameter is passed as task state, so OnTestRunCompleted can read it back from
        /// AsyncState; ContinueWith with no options also runs the continuation after a faulted
        /// task, so errors reach the completion handler.
        /// </summary>
        private void StartTestRun(Zallevio.SQLTuning.Domain.DataModels.SQLSimulation simulation, Zallevio.SQLTuning.Business.TestRun.TestRunParameter parameter)
        {
            SelectedPanelName = Zallevio.SQLTuning.Domain.DataModels.UIPanelControlName.TestRunSimulation;
            Task task = new Task(TestRunService.ExecuteTestRun, parameter);
            task.Start();
            Task continuation = task.ContinueWith((completedTask) => this.OnTestRunCompleted(completedTask, simulation));
        }
        /// <summary>
        /// Returns null after calling EndWork when the bind variables cannot be read or the options
        /// dialog is cancelled. It captures SynchronizationContext.Current, so it should run on the
        /// UI thread for later Send calls to reach the UI.
        /// </summary>
        private Zallevio.SQLTuning.Business.TestRun.TestRunParameter BuildSingleTestRunParameter()
        {
            System.Collections.Generic.List<string> bindNames;
            System.Collections.Generic.List<Zallevio.Module.Common.Interface.BindVariable> bindVariables;
            var simulation = SelectedSimulation;
            // Bind variables are parsed from the selected simulation's own script in
            // ParsingSchema, not from the Original.
            if (!TryGetBindVariables(ParsingSchema, simulation.SQLScript, out bindNames, out bindVariables))
            {
                this.EndWork();
                return null;
            }
            Zallevio.SQLTuning.Domain.DataModels.TestRunSingleOptions options = RequestSingleOptions();
            if (options == null)
            {
                this.EndWork();
                return null;
            }
            // The options are stored on the data model first, and that same instance is then
            // handed to the run parameter.
            this.DataModel.Options = options;
            ResetSimulation(simulation);
            // The single simulation is wrapped in a one-item list so the same parameter type
            // serves single and multiple runs.
            System.Collections.Generic.IList<Zallevio.SQLTuning.Interfaces.ISQLSimulation> simulations = new System.Collections.Generic.List<Zallevio.SQLTuning.Interfaces.ISQLSimulation>() { simulation };
            // The full plan table name combines the connection user with the plan table source,
            // schema and name from the general options.
            string planTableName = Zallevio.Infrastructure.Business.OraclePlanHelper.GetPlanTableFullName(this.ConnectionNode.Model.Connection.User, ((Zallevio.Infrastructure.Interface.IBaseOptionService<Zallevio.Infrastructure.Interface.IGeneralOption>)this.GeneralOptions).Options.PlanTableSource, ((Zallevio.Infrastructure.Interface.IBaseOptionService<Zallevio.Infrastructure.Interface.IGeneralOption>)this.GeneralOptions).Options.PlanTableSchema, ((Zallevio.Infrastructure.Interface.IBaseOptionService<Zallevio.Infrastructure.Interface.IGeneralOption>)this.GeneralOptions).Options.PlanTableName);
            // Each run gets its own cancellation source, which is owned by the parameter.
            CancellationTokenSource cancellation = new CancellationTokenSource();
            return new Zallevio.SQLTuning.Business.TestRun.TestRunParameter(this.ConnectionNode.Model.Connection, planTableName, simulations, ParsingSchema, bindNames, bindVariables, this.DataModel.Options, this.HandleSimulationAborted, DispatchRunUpdate, cancellation, System.Threading.SynchronizationContext.Current);
        }
        /// <summary>
        /// This is the abort callback passed to the runner. It finds the simulation by name, and
        /// Single throws if no simulation or more than one carries that name. It creates a
        /// statistic if none exists, then marks it not completed, clears its message and records
        /// the abort type before refreshing progress.
        /// </summary>
        private void HandleSimulationAborted(string simulationName, Zallevio.Module.Common.Business.DataModel.TestRunAbortType abortType)
        {
            var simulation = System.Linq.Enumerable.Single(this.DataModel.ListSQLSimulation, item => item.Name == simulationName);
            if (simulation.RunStatistic == null)
                simulation.RunStatistic = new Zallevio.SQLTuning.Domain.DataModels.TestRunStatistic();
            ((Zallevio.SQLTuning.Domain.DataModels.TestRunStatistic)simulation.RunStatistic).IsCompleted = false;
            ((Zallevio.SQLTuning.Domain.DataModels.TestRunStatistic)simulation.RunStatistic).Message = null;
            ((Zallevio.SQLTuning.Domain.DataModels.TestRunStatistic)simulation.RunStatistic).AbortType = abortType;
            this.UpdateProgress();
        }
        /// <summary>
        /// Runs on a thread-pool thread and uses context.Send to run UI work synchronously on the
        /// captured context. A faulted task first shows the error and ends work, then logs the
        /// exception. OnTestRunFinished runs in both the success and the failure case.
        /// </summary>
        private void OnTestRunCompleted(Task task, Zallevio.SQLTuning.Domain.DataModels.SQLSimulation simulation)
        {
            var parameter = (Zallevio.SQLTuning.Business.TestRun.TestRunParameter)task.AsyncState;
            var context = parameter.Context;
            if (task.Exception != null)
            {
                // The task exception is an AggregateException, so only the first inner exception's
                // message is shown, and it is null if there is none.
                var message = task.Exception.InnerException?.Message;
                context.Send((state) => {
                    this.MessageService.ShowError(this.ShellService.ShellView, message);
                    this.EndWork();
                }, null);
                Diagnostics2.ErrorLogger.Log(task.Exception.InnerException, ErrorCategory.TestRun, string.Empty);
            }
            context.Send(OnTestRunFinished, null);
        }
        /// <summary>
        /// CreateExport yields a new dialog view model on each call. The method returns null when
        /// the dialog is not confirmed.
        /// </summary>
        private Zallevio.SQLTuning.Domain.DataModels.TestRunSingleOptions RequestSingleOptions()
        {
            var settings = this.singleOptionsFactory.CreateExport().Value;
            if (settings.ShowTestRunSingleSettings(this.ShellService.ShellView))
                return settings.Options;
            return null;
        }
        /// <summary>
        /// The two flags let the dialog adapt to whether the Original is part of the selection and
        /// whether it already has statistics. The method returns null on cancel.
        /// </summary>
        private Zallevio.SQLTuning.Domain.DataModels.TestRunSelectedOptions RequestSelectedOptions(bool containsOriginal, bool originalHasStatistic)
        {
            var settings = this.Container.GetExportedValue<TestRunSelectedSettingViewModel>();
            if (settings.ShowTestRunSelectedSettings(this.ShellService.ShellView, containsOriginal, originalHasStatistic))
                return settings.Options;
            return null;
        }
        /// <summary>
        /// Works like RequestSingleOptions but with the all-simulations dialog. It returns null on
        /// cancel.
        /// </summary>
        private Zallevio.SQLTuning.Domain.DataModels.TestRunAllOptions RequestAllOptions()
        {
            var settings = this.allOptionsFactory.CreateExport().Value;
            if (settings.ShowTestRunAllSettings(this.ShellService.ShellView))
                return settings.Options;
            return null;
        }
        /// <summary>
        /// This check is gated on abortCommand.CanExecute. With no simulations the command is
        /// enabled. Otherwise at least one simulation must be selected: a null selection list gives
        /// null &gt; 0, which is false.
        /// </summary>
        private bool CanExecuteSelectedTestRun()
        {
            if (abortCommand.CanExecute(null))
                return this.DataModel.ListSQLSimulation.Any() ? this.SelectedSimulationList?.Count > 0 : true;
            return false;
        }
        public System.Waf.Applications.DelegateCommand TestRunSelectedAlternativesCommand { get { return this.selectedAlternativesCommand; } }
        private void RunSelectedAlternatives()
        {
            // Runs the current selection with the Selected scope, which later decides the dialog
            // and the baseline timings.
            this.RunSimulations(this.SelectedSimulationList, TestRunScope.Selected);
        }
        /// <summary>
        /// Checks the connection and plan table before StartWork, so a failed check needs no
        /// EndWork. Any exception is shown, logged under the connection name, and ends both the
        /// simulation data and the work state.
        /// </summary>
        private void RunSimulations(System.Collections.Generic.IList<Zallevio.SQLTuning.Domain.DataModels.SQLSimulation> simulations, TestRunScope scope)
        {
            if (!this.CheckConnectionAndPlanTable())
                return;
            this.StartWork();
            try
            {
                // The context is captured before the tuning callbacks are set up, so the parameter
                // carries the context of the thread that started the run.
                var context = System.Threading.SynchronizationContext.Current;
                // Tuning runs first when no simulations exist yet or when the Original's SQL was
                // edited. The first callback builds the parameter and returns false to stop. The
                // second callback starts the run using the parameter captured in the shared
                // closure variable.
                if (!this.DataModel.ListSQLSimulation.Any() || (this.SelectedSimulation != null && this.SelectedSimulation.Type == Zallevio.Module.Common.Interface.PlanGenerationType.Original && this.SelectedSimulation.IsSQLChanged))
                {
                    var sqlText = SqlTextHelper.Normalize(this.CurrentSQLString());
                    Zallevio.SQLTuning.Business.TestRun.TestRunMultiAlternativesParameter parameter = null;
                    this.TuneImplementation(sqlText, () =>
                    {
                        parameter = this.BuildMultiAlternativesParameter(simulations, scope, context);
                        return parameter != null;
                    }, () =>
                    {
                        this.StartMultiAlternativesRun(parameter);
                    });
                }
                else
                {
                    var parameter = this.BuildMultiAlternativesParameter(simulations, scope, context);
                    // EndWork was already called inside the builder, so returning here leaves no
                    // work open.
                    if (parameter == null)
                        return;
                    this.StartMultiAlternativesRun(parameter);
                }
            }
            catch (System.Exception exception)
            {
                string message = string.Format(ResourceStringReader.ReadString(5827), StringResources.ErrMessage, exception.Message);
                this.MessageService.ShowError(this.ShellService.ShellView, message);
                Diagnostics2.ErrorLogger.Log(exception, ErrorCategory.TestRunAlternatives, this.ConnectionNode.Model.Connection.Name);
                this.TestRunSimulationData.TestRunSimulationFinished();
                this.EndWork();
            }
        }
        /// <summary>
        /// Reads bind variables from the single Original simulation, then shows the options dialog
        /// for the scope. Any other scope leaves confirmed set to true and keeps the existing
        /// options. On a failure or a cancel it calls EndWork and returns null.
        /// </summary>
        private Zallevio.SQLTuning.Business.TestRun.TestRunMultiAlternativesParameter BuildMultiAlternativesParameter(System.Collections.Generic.IList<Zallevio.SQLTuning.Domain.DataModels.SQLSimulation> simulations, TestRunScope scope, System.Threading.SynchronizationContext context)
        {
            System.Collections.Generic.List<string> bindNames;
            System.Collections.Generic.List<Zallevio.Module.Common.Interface.BindVariable> bindVariables;
            if (!this.TryBuildBindVariables(out bindNames, out bindVariables))
            {
                this.EndWork();
                return null;
            }
            bool confirmed = true;
            switch (scope)
            {
                case TestRunScope.Selected:
                    bool containsOriginal = this.SelectedSimulationList.Any(item => item.Type == Zallevio.Module.Common.Interface.PlanGenerationType.Original);
                    // The flag is read from the Original simulation and passed to the dialog
                    // unchanged.
                    bool originalHasStatistic = base.DataModel.OriginalSimulation.Statistic != null;
                    confirmed = this.ConfirmSelectedOptions(containsOriginal, originalHasStatistic);
                    break;
                case TestRunScope.All:
                    confirmed = this.ConfirmAllOptions();
                    break;
            }
            if (!confirmed)
            {
                this.EndWork();
                return null;
            }
            // The reset covers the list passed in. For the All scope the list actually run is the
            // criteria-filtered subset chosen below.
            PrepareSimulationData(simulations);
            string planTableName = Zallevio.Infrastructure.Business.OraclePlanHelper.GetPlanTableFullName(this.ConnectionNode.Model.Connection.User, ((Zallevio.Infrastructure.Interface.IBaseOptionService<Zallevio.Infrastructure.Interface.IGeneralOption>)this.GeneralOptions).Options.PlanTableSource, ((Zallevio.Infrastructure.Interface.IBaseOptionService<Zallevio.Infrastructure.Interface.IGeneralOption>)this.GeneralOptions).Options.PlanTableSchema, ((Zallevio.Infrastructure.Interface.IBaseOptionService<Zallevio.Infrastructure.Interface.IGeneralOption>)this.GeneralOptions).Options.PlanTableName);
            System.Collections.Generic.IList<Zallevio.SQLTuning.Interfaces.ISQLSimulation> runSimulations = this.GetSimulationsForScope(scope);
            long minElapsedTime = 0;
            long originalElapsedTime = 0;
            // Baselines come only from simulations outside this run that already have statistics.
            // For example, with the Original tested at 500, B tested at 300 and only C selected,
            // min is 300 and original is 500. If none of them were tested, both values stay 0.
            if (scope == TestRunScope.Selected)
            {
                // Except compares the simulation objects with default equality.
                var testedOthers = System.Linq.Enumerable.Where(System.Linq.Enumerable.Except(this.DataModel.ListSQLSimulation, runSimulations), item => item.Statistic != null);
                if (testedOthers.Any())
                {
                    minElapsedTime = testedOthers.Min(item => item.Statistic.ElapsedTime);
                    // SingleOrDefault throws if more than one tested simulation is typed Original.
                    var original = testedOthers.SingleOrDefault(item => item.Type == Zallevio.Module.Common.Interface.PlanGenerationType.Original);
                    if (original != null)
                        originalElapsedTime = original.Statistic.ElapsedTime;
                }
            }
            CancellationTokenSource cancellation = new CancellationTokenSource();
            return new Zallevio.SQLTuning.Business.TestRun.TestRunMultiAlternativesParameter(this.ConnectionNode.Model.Connection, planTableName, runSimulations, ParsingSchema, bindNames, bindVariables, this.DataModel.Options, this.HandleSimulationAborted, DispatchRunUpdate, cancellation, context, minElapsedTime, originalElapsedTime);
        }
        /// <summary>
        /// This needs more than one simulation, since a single simulation leaves nothing to
        /// compare. It is also gated on the abort command.
        /// </summary>
        private bool CanExecuteAllTestRun()
        {
            return this.DataModel.ListSQLSimulation.Count > 1 ? this.abortCommand.CanExecute(null) : false;
        }
        public System.Waf.Applications.DelegateCommand TestRunAllSimulationsCommand { get { return this.allSimulationsCommand; } }
        private void RunAllSimulations()
        {
            this.RunSimulations(this.DataModel.ListSQLSimulation, TestRunScope.All);
        }
        private bool TryBuildBindVariables(out System.Collections.Generic.List<string> bindNames, out System.Collections.Generic.List<Zallevio.Module.Common.Interface.BindVariable> bindVariables)
        {
            // Single throws unless exactly one simulation is typed Original. Bind variables for
            // every alternative come from its script.
            var simulation = base.DataModel.ListSQLSimulation.Single(item => item.Type == Zallevio.Module.Common.Interface.PlanGenerationType.Original);
            return TryGetBindVariables(ParsingSchema, simulation.SQLScript, out bindNames, out bindVariables);
        }
        /// <summary>
        /// The stored options change only on confirm, so a cancel keeps the previous options.
        /// </summary>
        private bool ConfirmAllOptions()
        {
            var options = RequestAllOptions();
            if (options == null)
                return false;
            this.DataModel.Options = options;
            return true;
        }
        /// <summary>
        /// Same pattern as ConfirmAllOptions, using the selected-run dialog.
        /// </summary>
        private bool ConfirmSelectedOptions(bool containsOriginal, bool originalHasStatistic)
        {
            var options = RequestSelectedOptions(containsOriginal, originalHasStatistic);
            if (options == null)
                return false;
            this.DataModel.Options = options;
            return true;
        }
        /// <summary>
        /// An empty list returns early, so nothing is reset and the previous TestRunSimulationData
        /// is kept. Both flags are computed after the reset. originalTested is true when there is
        /// no Original or the Original has statistics.
        /// </summary>
        private void PrepareSimulationData(System.Collections.Generic.IList<Zallevio.SQLTuning.Domain.DataModels.SQLSimulation> simulations)
        {
            if (!simulations.Any())
                return;
            this.ResetSimulations(simulations);
            bool originalTested = this.DataModel.OriginalSimulation == null || base.DataModel.OriginalSimulation.Statistic != null;
            bool anyTested = this.DataModel.ListSQLSimulation.Any(item => item.Statistic != null);
            this.TestRunSimulationData = new Zallevio.SQLTuning.Domain.DataModels.TestRunSimulationDataModel(this.ShellService.ShellView, this.MessageService, originalTested, anyTested);
        }
        /// <summary>
        /// Selected returns a copy of the selection list. All casts the stored options to
        /// ITestRunAllOptions, which relies on ConfirmAllOptions having stored the all-run options,
        /// and then filters every simulation by its criteria. Any other scope returns null.
        /// </summary>
        private System.Collections.Generic.IList<Zallevio.SQLTuning.Interfaces.ISQLSimulation> GetSimulationsForScope(TestRunScope scope)
        {
            switch (scope)
            {
                case TestRunScope.Selected:
                    return this.SelectedSimulationList.ToList<Zallevio.SQLTuning.Interfaces.ISQLSimulation>();
                case TestRunScope.All:
                    var criteria = ((Zallevio.SQLTuning.Business.TestRun.ITestRunAllOptions)base.DataModel.Options).TestRunCriteria;
                    return TestRunService.FilterByCriteria(criteria, this.DataModel.ListSQLSimulation.ToList<Zallevio.SQLTuning.Interfaces.ISQLSimulation>());
                default:
                    return null;
            }
        }
    }
}
