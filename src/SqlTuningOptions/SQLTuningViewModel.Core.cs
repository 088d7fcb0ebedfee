namespace SqlTuningOptions
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Waf.Applications;
    using App.Content;
    using OracleDataAccess;
    using Zallevio.ConnectionManager.Interfaces;
    using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;
    using Zallevio.Infrastructure.Business;
    using Zallevio.Infrastructure.Interface;
    using Zallevio.Interfaces;
    using Zallevio.Module.Common.Applications.ViewModels;
    using Zallevio.Module.Common.Business.DataModel;
    using Zallevio.Module.Common.Business.Parser;
    using Zallevio.Module.Common.Interface;
    using Zallevio.SQLTuning.Applications.Views;
    using Zallevio.SQLTuning.Business.TestRun;
    using Zallevio.SQLTuning.Domain.DataModels;
    using Zallevio.SQLTuning.Domain.Utils;
    using Zallevio.SQLTuning.Interfaces;

    /// <summary>
    /// The SQL tuning page: its imports, state, commands and toolbar, and the generation of alternatives through
    /// 024's SimulationRunner.
    /// </summary>
    internal partial class SQLTuningViewModel
    {
        private const string IconFolder = "pack://application:,,,/Images/SQLTuning/";

        private readonly SqlTuningOptionService optionService;
        private readonly IApplicationService applicationService;
        private readonly ExportFactory<TestRunSingleSettingViewModel> singleOptionsFactory;
        private readonly ExportFactory<TestRunAllSettingViewModel> allOptionsFactory;
        private readonly TestRunRemainingTimeUtils remainingTimeCalculator = new TestRunRemainingTimeUtils();
        private SQLTuningDatalsolator dataIsolator;
        private DynamicToolBarCommand toolBarCommand;
        private IReadOnlyList<ToolBarCommand> toolBarCommands;
        private Action pendingAction;
        private bool isTestRunning;
        private bool isAborted;
        private int completedAlternatives;
        private int totalAlternatives;

        private readonly DelegateCommand abortCommand;
        private readonly DelegateCommand refreshCommand;
        private readonly DelegateCommand allSimulationsCommand;
        private readonly DelegateCommand stopCommand;
        private readonly DelegateCommand saveCommand;
        private readonly DelegateCommand autoTuneCommand;
        private readonly DelegateCommand generateCommand;
        private readonly DelegateCommand importCommand;
        private readonly DelegateCommand comparePlanCommand;
        private readonly DelegateCommand openLicenseWindowCommand;
        private readonly DelegateCommand clearPendingCommand;
        private readonly DelegateCommand selectedAlternativesCommand;
        private DelegateCommand autoConnectCommand;
        private DelegateCommand selectSimulationCommand;
        private DelegateCommand openOptionWindowCommand;

        private SQLSimulation selectedSimulation;
        private IList<SQLSimulation> selectedSimulationList = new List<SQLSimulation>();
        private string sqlEditorDisplayText = string.Empty;
        private List<DatabaseUser> schemaList;
        private TestRunSimulationDataModel testRunSimulationData;
        private double currentProcessPercent;
        private bool isProgressVisible;
        private string progressMessage = string.Empty;
        private UIPanelControlName selectedPanelName;

        [ImportingConstructor]
        public SQLTuningViewModel(CompositionContainer container, ISQLTuningView view, SqlTuningOptionService optionService,
            IApplicationService applicationService, ExportFactory<TestRunSingleSettingViewModel> singleOptionsFactory,
            ExportFactory<TestRunAllSettingViewModel> allOptionsFactory)
            : base(container, view)
        {
            this.optionService = optionService;
            this.applicationService = applicationService;
            this.singleOptionsFactory = singleOptionsFactory;
            this.allOptionsFactory = allOptionsFactory;

            abortCommand = new DelegateCommand(RunCurrentTestRun, CanRunCurrentTestRun);
            refreshCommand = new DelegateCommand(ClearSimulations, CanClearSimulations);
            allSimulationsCommand = new DelegateCommand(RunAllSimulations, CanExecuteAllTestRun);
            selectedAlternativesCommand = new DelegateCommand(RunSelectedAlternatives, CanExecuteSelectedTestRun);
            stopCommand = new DelegateCommand(ClearButOriginal, CanClearButOriginal);
            saveCommand = new DelegateCommand(SaveNavigationNode, CanSaveSimulations);
            autoTuneCommand = new DelegateCommand(RunAutoTune, CanStartAutoTune);
            generateCommand = new DelegateCommand(GetPlan, CanStartAutoTune);
            importCommand = new DelegateCommand(OnPurgeRequested, p => !IsWorking);
            comparePlanCommand = new DelegateCommand(ShowComparePlan, CanComparePlan);
            openLicenseWindowCommand = new DelegateCommand(ShowLicense);
            clearPendingCommand = new DelegateCommand(AbortPendingAction, () => pendingAction != null);

            applicationService.PropertyChanged += OnViewModelPropertyChanged;
        }

        #region Commands and toolbar

        public DelegateCommand TestRunCurrentCommand => abortCommand;

        public DelegateCommand NewCommand => refreshCommand;

        public DelegateCommand ClearButOriginalCommand => stopCommand;

        public DelegateCommand SaveCommand => saveCommand;

        public DelegateCommand GetPlanCommand => generateCommand;

        public DelegateCommand PurgeCommand => importCommand;

        public DelegateCommand AbortCommand => clearPendingCommand;

        public IReadOnlyList<ToolBarCommand> ToolBarCommands
        {
            get
            {
                if (toolBarCommands == null)
                {
                    toolBarCommand = new DynamicToolBarCommand(autoTuneCommand, Icon("AutoTune"), GetToolBarCaption(), StringResources.ToolBar_SQLTuning_AutoTune_ToolTip);
                    var testRuns = new List<ToolBarCommand>
                    {
                        new ToolBarCommand(abortCommand, Icon("TestRunCurrent"), StringResources.ToolBar_SQLTuning_TestRunCurrent_Caption, StringResources.ToolBar_SQLTuning_TestRunCurrent_ToolTip),
                        new ToolBarCommand(selectedAlternativesCommand, Icon("TestRunSelected"), StringResources.ToolBar_SQLTuning_TestRunSelected_Caption, StringResources.ToolBar_SQLTuning_TestRunSelected_ToolTip),
                        new ToolBarCommand(allSimulationsCommand, Icon("TestRunAll"), StringResources.ToolBar_SQLTuning_TestRunAll, StringResources.ToolBar_SQLTuning_TestRunAll_ToolTip)
                    };
                    toolBarCommands = new List<ToolBarCommand>
                    {
                        new ToolBarCommand(refreshCommand, Icon("New"), StringResources.ToolBar_SQLTuning_New, StringResources.ToolBar_SQLTuning_New_ToolTip),
                        new ToolBarCommand(generateCommand, Icon("GetPlan"), StringResources.ToolBar_SQLTuning_GetPlan, StringResources.ToolBar_SQLTuning_GetPlan_ToolTip),
                        toolBarCommand,
                        new GroupToolBarCommand(abortCommand, Icon("TestRun"), StringResources.ToolBar_TestRunGroup_Caption, testRuns, StringResources.ToolBar_TestRunGroup_ToolTip),
                        new ToolBarCommand(comparePlanCommand, Icon("ComparePlan"), StringResources.ToolBar_SQLTuning_ComparePlan, StringResources.ToolBar_SQLTuning_ComparePlan_ToolTip),
                        new ToolBarCommand(stopCommand, Icon("ClearAndKeepOriginal"), StringResources.ToolBar_SQLTuning_ClearAndKeepOriginal, StringResources.ToolBar_SQLTuning_ClearAndKeepOriginal_ToolTip),
                        new ToolBarCommand(importCommand, Icon("Clear"), StringResources.ToolBar_SQLTuning_Clear, StringResources.ToolBar_SQLTuning_Clear_ToolTip),
                        new ToolBarCommand(clearPendingCommand, Icon("Abort"), StringResources.ToolBar_SQLTuning_Abort, StringResources.ToolBar_SQLTuning_Abort_ToolTip),
                        new ToolBarCommand(saveCommand, Icon("Save"), StringResources.ToolBar_SQLTuning_Save, StringResources.ToolBar_SQLTuning_Save_ToolTip, true)
                    };
                }
                return toolBarCommands;
            }
        }

        private static Uri Icon(string name) => new Uri(IconFolder + name + ".png");

        /// <summary>The Auto Tune caption with the intelligence level it uses.</summary>
        private string GetToolBarCaption()
        {
            var level = optionService.Options.IntelligenceLevelOption;
            string levelText;
            if (level.IsUserDefine)
            {
                levelText = StringResources.SQLTuning_IntelligentLevel_UserDefine;
            }
            else
            {
                levelText = StringResources.ResourceManager.GetString("SQLTuning_IntelligentLevel_" + level.PredefinedLevel, StringResources.Culture);
            }
            return string.Format("{0} ({1})", StringResources.ToolBar_SQLTuning_AutoTune, levelText);
        }

        private bool CanRunCurrentTestRun() => !IsWorking && !string.IsNullOrWhiteSpace(CurrentSQLString());

        private bool CanClearSimulations() => !IsWorking && DataModel != null && DataModel.ListSQLSimulation.Any();

        private bool CanClearButOriginal() => !IsWorking && DataModel != null && DataModel.ListSQLSimulation.Any(s => s.Type != PlanGenerationType.Original);

        private bool CanComparePlan() => !IsWorking && DataModel != null && DataModel.ListSQLSimulation.Count(s => s.EstimatePlanViewData != null) > 1;

        private void ClearSimulations()
        {
            SelectedSimulation = null;
            DataModel.ListSQLSimulation.Clear();
            ResetScenarioCounts();
            RaiseSQLTextPropertiesChanged();
        }

        private void ClearButOriginal()
        {
            foreach (var simulation in DataModel.ListSQLSimulation.Where(s => s.Type != PlanGenerationType.Original).ToList())
            {
                DataModel.ListSQLSimulation.Remove(simulation);
            }
            SelectedSimulation = DataModel.OriginalSimulation;
            ResetScenarioCounts();
        }

        /// <summary>Aborts the running generation or test run.</summary>
        private void AbortPendingAction()
        {
            isAborted = true;
            ProgressMessage = StringResources.ProgressBar_Aborting;
            pendingAction?.Invoke();
            ClearPendingAction();
        }

        private void RegisterAbortAction(Action abort)
        {
            pendingAction = abort;
            clearPendingCommand.RaiseCanExecuteChanged();
        }

        private void ShowProgressDialog(Action abort)
        {
            RegisterAbortAction(abort);
            IsProgressVisible = true;
        }

        private void HideProgress()
        {
            ClearPendingAction();
            CurrentProcessPercent = 0;
            IsProgressVisible = false;
            ProgressMessage = string.Empty;
        }

        #endregion

        #region Properties

        public SQLSimulation SelectedSimulation
        {
            get { return selectedSimulation; }
            set { SetProperty(ref selectedSimulation, value); }
        }

        /// <summary>The alternatives selected in the list (the view keeps it).</summary>
        public IList<SQLSimulation> SelectedSimulationList
        {
            get { return selectedSimulationList; }
            set
            {
                if (SetProperty(ref selectedSimulationList, value))
                {
                    selectedAlternativesCommand.RaiseCanExecuteChanged();
                    allSimulationsCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public string SQLEditorDisplayText
        {
            get { return sqlEditorDisplayText; }
            set { SetProperty(ref sqlEditorDisplayText, value); }
        }

        public bool IsLimitedVersion => applicationService.IsLimitedVersion;

        /// <summary>Only the original SQL is edited; an alternative is shown read-only.</summary>
        public bool IsSQLTextReadOnly => SelectedSimulation != null && SelectedSimulation.Type != PlanGenerationType.Original;

        public bool IsEnabledSQLEdit => !IsSQLTextReadOnly;

        public bool HasScenario => DataModel != null && DataModel.TotalSQLScenarios > 0;

        public IEnumerable<DatabaseUser> SchemaList
        {
            get { return schemaList; }
            set { SetProperty(ref schemaList, value?.ToList()); }
        }

        public ISQLTuningOptions SQLTuningOptions => optionService.Options;

        public TestRunSimulationDataModel TestRunSimulationData
        {
            get { return testRunSimulationData; }
            set { SetProperty(ref testRunSimulationData, value); }
        }

        public double CurrentProcessPercent
        {
            get { return currentProcessPercent; }
            set { SetProperty(ref currentProcessPercent, value); }
        }

        public bool IsProgressVisible
        {
            get { return isProgressVisible; }
            set { SetProperty(ref isProgressVisible, value); }
        }

        public string ProgressMessage
        {
            get { return progressMessage; }
            set { SetProperty(ref progressMessage, value); }
        }

        public UIPanelControlName SelectedPanelName
        {
            get { return selectedPanelName; }
            set { SetProperty(ref selectedPanelName, value); }
        }

        /// <summary>The schema the statement is parsed and run in: the chosen one, else the login user.</summary>
        public string ParsingSchema => DataModel?.SelectedSchema?.UserName ?? ConnectionNode.Model.Connection.User;

        #endregion

        #region Page state

        private void ReloadConnection(bool aReloadSchemas)
        {
            RaisePropertyChanged("ConnectionNode");
            if (aReloadSchemas && ConnectionNode != null && ConnectionNode.Model.Status == ConnectionStatus.Connected)
            {
                InitRealTimePagaData();
            }
        }

        /// <summary>The original SQL counts as changed while the editor holds another text than its alternatives came from.</summary>
        private void RefreshStatistics()
        {
            var original = DataModel?.OriginalSimulation;
            if (original != null && !IsSQLTextReadOnly)
            {
                original.SetOriginalSQLChanged(SqlTextHelper.Normalize(SQLEditorDisplayText) != SqlTextHelper.Normalize(original.SQLScript));
            }
        }

        /// <summary>Ends the page's work: progress hidden, abort off, commands refreshed.</summary>
        private void DoReset()
        {
            HideProgress();
            if (IsWorking)
            {
                EndWork();
            }
            RaiseHasScenarioChanged();
            comparePlanCommand.RaiseCanExecuteChanged();
            refreshCommand.RaiseCanExecuteChanged();
            stopCommand.RaiseCanExecuteChanged();
        }

        private void HandleSaveCompleted(Task task)
        {
            if (task.Exception != null)
            {
                ShowError(task.Exception.InnerException);
            }
            EndWork();
        }

        private void ShowError(Exception ex) => ShowExceptionMessage(ex);

        private void ShowExceptionMessage(Exception ex)
        {
            MessageService.ShowError(ShellService.ShellView, string.Format(ResourceStringReader.ReadString(5827), StringResources.ErrMessage, ex.Message));
        }

        private void DisableStartButton(Exception ex)
        {
            HideProgress();
            ShowExceptionMessage(ex);
        }

        /// <summary>MERGE statements are neither tuned nor test run.</summary>
        private bool NotSupportTestRunning(string sql) => Regex.IsMatch(sql ?? string.Empty, @"^\s*MERGE\b", RegexOptions.IgnoreCase);

        /// <summary>The SQL to tune: the editor's text, or the original SQL while an alternative is shown.</summary>
        private string CurrentSQLString()
        {
            if (IsSQLTextReadOnly && DataModel.OriginalSimulation != null)
            {
                return DataModel.OriginalSimulation.SQLScript;
            }
            return SQLEditorDisplayText;
        }

        private void ClearStatisticData(IList<SQLSimulation> simulations) => ResetSimulations(simulations);

        private void StartupProgressBar(string message, bool visible, string detail)
        {
            ProgressMessage = message;
            IsProgressVisible = visible;
            if (!string.IsNullOrEmpty(detail))
            {
                MessageService.ShowError(ShellService.ShellView, string.Format(ResourceStringReader.ReadString(5827), message, detail));
            }
        }

        #endregion

        #region Alternatives

        /// <summary>Explains the editor's SQL as the original simulation, without alternatives.</summary>
        private void GetPlan()
        {
            if (NotSupportTestRunning(CurrentSQLString()))
            {
                MessageService.ShowMessage(ShellService.ShellView, StringResources.NotSupportMergeStatement);
                return;
            }
            if (!CheckConnectionAndPlanTable())
            {
                return;
            }
            StartWork();
            try
            {
                ExplainOriginal(SqlTextHelper.Normalize(CurrentSQLString()));
            }
            catch (Exception ex)
            {
                ShowExceptionMessage(ex);
                Diagnostics2.ErrorLogger.Log(ex, ErrorCategory.AutoTune, ConnectionNode.Model.Connection.Name);
            }
            finally
            {
                EndWork();
            }
        }

        private string PlanTableFullName
        {
            get
            {
                var options = GeneralOptions.Options;
                return OraclePlanHelper.GetPlanTableFullName(ConnectionNode.Model.Connection.User, options.PlanTableSource, options.PlanTableSchema, options.PlanTableName);
            }
        }

        /// <summary>Starts the simulations anew with the original SQL and its estimated plan.</summary>
        private SQLSimulation ExplainOriginal(string sql)
        {
            PlanViewerSource plan;
            using (var session = new DatabaseSession(ConnectionNode.Model.Connection))
            {
                plan = SimulationRunner.LoadExecutionPlan(new PlanQueryContext(session, PlanTableFullName, sql, ParsingSchema, new CancellationTokenSource()));
            }

            SelectedSimulation = null;
            DataModel.ListSQLSimulation.Clear();
            ResetScenarioCounts();
            InitializeSimulation(PlanGenerationType.Original, sql, plan);
            SelectedSimulation = DataModel.OriginalSimulation;
            return SelectedSimulation;
        }

        /// <summary>
        /// Generates the alternatives of the SQL in the background (024 SimulationRunner.RunScenario), keeping those
        /// whose plan differs from every plan found so far; when it ends, and <paramref name="continueWhen"/> agrees,
        /// runs <paramref name="onCompleted"/>.
        /// </summary>
        private void TuneImplementation(string sql, Func<bool> continueWhen, Action onCompleted)
        {
            sql = SqlTextHelper.Normalize(sql);
            var context = SynchronizationContext.Current;
            isAborted = false;
            ExplainOriginal(sql);

            PlanAnalysis.IndexedObjectGroupList blocks;
            ParserFactory.GetOracleSQLParser().Parse(sql, ParsingSchema, ConnectionNode.Model.Connection, out blocks);

            var canceller = new CancellationTokenSource();
            var session = new TuningSession(ConnectionNode.Model.Connection, GeneralOptions.Options.PlanTableSource, PlanTableFullName, ParsingSchema, sql,
                blocks, optionService.Options.IntelligenceLevelOption, IsLimitedVersion, SQLTuningDataModel.NUMBER_OF_SIMULATION_LIMIT,
                (alternative, plan) => context.Send(o => InitializeSimulation(PlanGenerationType.Next, alternative, plan), null),
                count => context.Send(o => DataModel.TotalSQLScenarios = count, null),
                plan => IsNewPlan(context, plan),
                canceller, context);

            ShowProgressDialog(session.AbortTuning);
            SetProgressMessage(StringResources.ProgressBar_ExploringSQLAlternatives);
            var task = new Task(TestRunService.Execute, session);
            task.ContinueWith(t => context.Send(o => OnAlternativesGenerated(t, canceller, continueWhen, onCompleted), null));
            task.Start();
        }

        private bool IsNewPlan(SynchronizationContext context, PlanViewerSource plan)
        {
            bool isNew = false;
            context.Send(o =>
            {
                isNew = !DataModel.ListSQLSimulation.Any(s => s.EstimatePlanViewData != null && s.EstimatePlanViewData.Equals(plan.Steps));
                if (isNew)
                {
                    DataModel.TotalEstimatedScenarios += 1;
                }
            }, null);
            return isNew;
        }

        private void OnAlternativesGenerated(Task task, CancellationTokenSource canceller, Func<bool> continueWhen, Action onCompleted)
        {
            canceller.Dispose();
            HideProgress();
            RaiseHasScenarioChanged();
            if (task.Exception != null && !(task.Exception.InnerException is OperationCanceledException))
            {
                ShowExceptionMessage(task.Exception.InnerException);
                Diagnostics2.ErrorLogger.Log(task.Exception.InnerException, ErrorCategory.AutoTune, ConnectionNode.Model.Connection.Name);
                EndWork();
                return;
            }
            if (task.IsCanceled || isAborted || continueWhen == null || !continueWhen())
            {
                EndWork();
                return;
            }
            onCompleted?.Invoke();
        }

        /// <summary>Asks the settings of a run of all alternatives; false when the user cancels.</summary>
        private bool BeforeAlternativeOptimize(SynchronizationContext context, out TestRunMultiAlternativesParameter parameter)
        {
            parameter = BuildMultiAlternativesParameter(DataModel.ListSQLSimulation, TestRunScope.All, context);
            if (parameter == null)
            {
                return false;
            }
            SelectedPanelName = UIPanelControlName.ProgressBar_TestRunningSQLAlternative;
            return true;
        }

        private void SetInitConditionForProgressBar(SynchronizationContext context)
        {
            isAborted = false;
            CurrentProcessPercent = 0;
            IsProgressVisible = true;
        }

        /// <summary>Runs the alternatives of the parameter one after another, with progress and abort (on a worker thread).</summary>
        private void StartRunningTestRunAll(TestRunMultiAlternativesParameter parameter)
        {
            isAborted = false;
            parameter.Context.Send(o => RegisterAbortAction(parameter.Abort), null);
            parameter.Context.Send(o => BeginProgress(parameter.ListSQLSimulation.Count), null);
            try
            {
                TestRunService.StartMultiAlternativesRun(parameter);
            }
            finally
            {
                parameter.Context.Send(OnTestRunCancelled, null);
                EndProgress(parameter.Context);
            }
        }

        /// <summary>Test runs the selected simulation (or the original after generating the alternatives).</summary>
        private void RunCurrentTestRun()
        {
            if (!CheckConnectionAndPlanTable())
            {
                return;
            }
            StartWork();
            var state = new TestRunState { Owner = this };
            try
            {
                if (!DataModel.ListSQLSimulation.Any() || (SelectedSimulation != null && SelectedSimulation.Type == PlanGenerationType.Original && SelectedSimulation.IsSQLChanged))
                {
                    TuneImplementation(CurrentSQLString(), state.StartRun, state.ApplyResult);
                }
                else if (state.StartRun())
                {
                    state.ApplyResult();
                }
            }
            catch (Exception ex)
            {
                ShowExceptionMessage(ex);
                Diagnostics2.ErrorLogger.Log(ex, ErrorCategory.TestRun, ConnectionNode.Model.Connection.Name);
                EndWork();
            }
        }

        /// <summary>
        /// The bind variables of the statement; when it has some, the user gives their values. False when the user
        /// cancels.
        /// </summary>
        private bool TryGetBindVariables(string schema, string sql, out List<string> bindNames, out List<BindVariable> bindVariables)
        {
            var parser = new TestRunBindVariableParser(new TableInfoFetcher(), ConnectionNode.Model.Connection);
            parser.Parse(schema, sql);
            bindNames = parser.AllBindVariableNames == null ? new List<string>() : parser.AllBindVariableNames.ToList();
            bindVariables = parser.UniqueBindVariables == null ? new List<BindVariable>() : parser.UniqueBindVariables.ToList();
            if (bindVariables.Count == 0)
            {
                return true;
            }
            return Container.GetExportedValue<IVariableBindingsWindow>().ShowDialog(ShellService.ShellView, bindVariables);
        }

        #endregion

        #region For the closures of the test runs

        private void MergeExecutionPlan(SQLSimulation simulation, string name, PlanViewerSource plan)
        {
            simulation.EstimatePlanViewData = plan;
        }

        private Task StartCompareExecutionPlanTask(SynchronizationContext context)
        {
            return new Task(() => context.Send(o => ShowComparePlan(), null));
        }

        /// <summary>Called only by StartWorkContext.StartTestRun, and nothing creates a StartWorkContext: no run comes here.</summary>
        private Task CreateTestRunTask(SynchronizationContext context)
        {
            return new Task(() => { });
        }

        private void HandleTaskNotCompleted(Task task)
        {
            if (task.Exception != null)
            {
                ShowError(task.Exception.InnerException);
            }
            DoReset();
        }

        #endregion
    }
}
