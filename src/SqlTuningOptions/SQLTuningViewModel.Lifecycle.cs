/*
 * Lifecycle code for the SQL tuning view model. OnInitialized hooks navigation-node and
 * option-service events. It then either builds a fresh analysis model or loads a saved one through
 * the connection-keyed data isolator. The remaining handlers react to those events: they gate
 * connection switches behind confirmations, keep criteria and the toolbar caption in sync with the
 * options, and re-evaluate command availability as state changes. Close detaches the same handlers
 * that OnInitialized attached. CanClose and OnConnectionChanging share one pattern: refuse while
 * busy, otherwise ask the user to confirm or save.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Waf.Applications;
using System.Waf.Foundation;

using Zallevio.Common.Business;
using Zallevio.Common.Business.DataIsolate;
using Zallevio.Connection.Oracle;
using Zallevio.ConnectionManager.Interfaces;
using Zallevio.Infrastructure.Applications.DataModel;
using Zallevio.Infrastructure.Business;
using Zallevio.Infrastructure.Interface;
using Zallevio.Module.Common.Applications;
using Zallevio.Module.Common.Applications.Utils;
using Zallevio.Module.Common.Applications.ViewModels;
using Zallevio.SQLTuning.Applications.Views;
using Zallevio.SQLTuning.Business;
using Zallevio.SQLTuning.Domain.DataModels;
using Zallevio.SQLTuning.Domain.Utils;
using Zallevio.SQLTuning.Interfaces;

namespace SqlTuningOptions
{
    partial class SQLTuningViewModel : BaseZallevioViewModelWithDataModel<ISQLTuningView, SQLTuningDataModel>, IToolBarPageView
    {
        #region Methods and Operators

        protected override void OnInitialized()
        {
            base.OnInitialized();

            // These subscriptions are removed in Close, so the two lists must stay paired;
            // otherwise the node and the option service keep calling this view model after it
            // closes.
            FNavigationNodeData.ConnectionChanging += OnConnectionChanging;
            FNavigationNodeData.ConnectionChanged += OnConnectionChanged;

            if (this.ConnectionNode != null)
            {
                // The isolator is keyed by the connection key and is replaced in
                // OnConnectionChanged. The load branch below depends on it being set here.
                this.dataIsolator = new SQLTuningDatalsolator(this.ConnectionNode.Model.Connection.Key);
            }

            FNavigationNodeData.PropertyChanged += OnNavigationNodePropertyChanged;

            optionService.Options.PropertyChanged += OnOptionsPropertyChanged;

            optionService.Options.IntelligenceLevelOption.PropertyChanged += OnIntelligenceLevelOptionChanged;

            // Analysis means a new, unsaved analysis: it starts with an empty simulation list, the
            // connection user's schema and the full-power flag from the options. Any other command
            // type loads the stored model by node key and selects its original simulation.
            if (FNavigationNodeData == null || this.FNavigationNodeData.CommandType == NavigationNodeCommandType.Analysis)
            {
                DataModel = new SQLTuningDataModel()
                                          {
                                              ListSQLSimulation = new ObservableCollection<SQLSimulation>(),
                                              SelectedSchema = this.SchemaList == null ? null : this.SchemaList.SingleOrDefault(IsConnectionUserSchema),
                                              EnableFullPower = this.SQLTuningOptions.EnableFullPower
                                          };
            }
            else
            {
                DataModel = this.dataIsolator.Load(this.FNavigationNodeData.Key);
                this.SelectedSimulation = DataModel.OriginalSimulation;
            }   

            // Both branches take the criteria from the shared options; OnOptionsPropertyChanged
            // keeps them in sync afterwards.
            DataModel.Criteria = optionService.Options.Criteria;
            DataModel.IsLimitedVersion = this.IsLimitedVersion;

            // This is true when there is no original simulation at all, so a fresh analysis counts
            // as having one. It is false only when an original exists without a statistic.
            bool hasOriginalStatistic = DataModel.OriginalSimulation == null || DataModel.OriginalSimulation.Statistic != null;
            bool hasTunningStatistic = DataModel.ListSQLSimulation.Any(c => c.Statistic != null);
            TestRunSimulationData = new TestRunSimulationDataModel(this.ShellService.ShellView, this.MessageService, hasOriginalStatistic, hasTunningStatistic);

            RaiseSQLTextPropertiesChanged();
            RaiseHasScenarioChanged();
        }

        private void OnConnectionChanged(IConnectionNode oldNode, IConnectionNode newNode)
        {
            // The schema list is cleared only for a new node that is not connected. A null new
            // node reloads but keeps the previous isolator.
            if (newNode != null && newNode.Model.Status != ConnectionStatus.Connected)
                this.SchemaList = null;

            ReloadConnection(true);

            if (newNode != null)
            {
                this.dataIsolator = new SQLTuningDatalsolator(newNode.Model.Connection.Key);
            }
        }

        /// <summary>
        /// Returning false vetoes the switch. A busy view always vetoes with a warning. An analysis
        /// with no simulations switches silently, and one with simulations asks yes/no. Any other
        /// type always asks, and on yes it saves first unless the node is already marked
        /// ConnectionChanged.
        /// </summary>
        private bool OnConnectionChanging(IConnectionNode newNode)
        {
            if (this.IsWorking)
            {
                this.MessageService.ShowWarning(this.ShellService.ShellView, StringResources.NavigationNode_IsBusyness_Warning);
                return false;
            }

            if (this.FNavigationNodeData.CommandType == NavigationNodeCommandType.Analysis)
            {
                if (this.DataModel.ListSQLSimulation.Count == 0)
                {
                    return true;
                }
                else
                {
                    return this.MessageService.ShowYesNoQuestion(this.ShellService.ShellView, StringResources.ConnectionChange_Confirm_Message_New);
                }
            }
            else
            {
                if (this.MessageService.ShowYesNoQuestion(this.ShellService.ShellView, StringResources.ConnectionChange_Confirm_Message_Copy))
                {
                    if (this.FNavigationNodeData.CommandType != NavigationNodeCommandType.ConnectionChanged)
                    {
                        this.SaveNavigationNode();
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        private void OnIntelligenceLevelOptionChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change to either PredefinedLevel or IsUserDefine rebuilds the toolbar caption. The
            // null-conditional skips this when no toolbar command exists.
            if (e.PropertyName == PropertyHelper.Name<IIntelligenceLevelOption>(p => p.PredefinedLevel))
            {
                this.toolBarCommand?.UpdateCaption(this.GetToolBarCaption());
            }
            else if (e.PropertyName == PropertyHelper.Name<IIntelligenceLevelOption>(p => p.IsUserDefine))
            {
                this.toolBarCommand?.UpdateCaption(this.GetToolBarCaption());
            }
        }

        private void OnOptionsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The sender is cast with as, and the criteria are copied into the data model only
            // when they differ from its current value.
            var model = sender as SqlTuningOptions2;

            if (e.PropertyName == ExpressionHelper.Name(() => model.Criteria))
            {
                if (this.DataModel.Criteria != model.Criteria)
                {
                    this.DataModel.Criteria = model.Criteria;
                }
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // A new selection refreshes the SQL text properties before the selection handler runs.
            // An editor text change refreshes statistics and six commands. A change to IsWorking
            // re-evaluates nine commands, including generate, import and compare-plan. A change to
            // the simulation list marks the node as updated.
            if (e.PropertyName == ExpressionHelper.Name(() => this.SelectedSimulation))
            {
                RaiseSQLTextPropertiesChanged();
                OnSelectedSimulationChanged(this.SelectedSimulation);
            }
            else if (e.PropertyName == ExpressionHelper.Name(() => this.SQLEditorDisplayText))
            {
                this.RefreshStatistics();
                abortCommand.RaiseCanExecuteChanged();
                refreshCommand.RaiseCanExecuteChanged();
                allSimulationsCommand.RaiseCanExecuteChanged();
                stopCommand.RaiseCanExecuteChanged();
                saveCommand.RaiseCanExecuteChanged();
                autoTuneCommand.RaiseCanExecuteChanged();
            }
            else if (e.PropertyName == ExpressionHelper.Name(() => this.IsWorking))
            {
                abortCommand.RaiseCanExecuteChanged();
                refreshCommand.RaiseCanExecuteChanged();
                allSimulationsCommand.RaiseCanExecuteChanged();
                stopCommand.RaiseCanExecuteChanged();
                autoTuneCommand.RaiseCanExecuteChanged();
                saveCommand.RaiseCanExecuteChanged();
                generateCommand.RaiseCanExecuteChanged();
                importCommand.RaiseCanExecuteChanged();
                comparePlanCommand.RaiseCanExecuteChanged();
            }
            else if (e.PropertyName == ExpressionHelper.Name(() => this.DataModel.ListSQLSimulation))
            {
                this.EnsureCommandType();
            }
        }

        private void EnsureCommandType()
        {
            // Every type except Analysis, ConnectionChanged included, becomes Updated. It runs
            // after simulation-list changes and after work finishes.
            if (this.FNavigationNodeData.CommandType != NavigationNodeCommandType.Analysis)
            {
                this.FNavigationNodeData.CommandType = NavigationNodeCommandType.Updated;
            }
        }

        protected override void InitRealTimePagaData()
        {
            base.InitRealTimePagaData();

            // When CheckConnection fails, the schema list and the current selection are left
            // untouched.
            if (!this.CheckConnection())
            {
                return;
            }

            try
            {
                this.SchemaList = ConnectionHelper.GetDatabaseUsers(this.ConnectionNode.Model.Connection);
                
                if (this.DataModel != null)
                {
                    // The selection falls back to the connection user when nothing is selected or
                    // when the selected name, compared upper-cased, is absent from the freshly
                    // loaded list.
                    if (this.DataModel.SelectedSchema == null || (this.DataModel.SelectedSchema != null && !this.SchemaList.Any(MatchesSelectedSchema)))
                    {
                        this.DataModel.SelectedSchema = SchemaList == null ? null : SchemaList.Single(IsConnectionUser);
                    }
                }
            }
            catch (IMOracleException e)
            {
                // Only Oracle exceptions are caught; each is logged with the connection name and
                // shown to the user, and any other exception propagates.
                Diagnostics2.ErrorLogger.Log(e, ErrorCategory.Error, this.ConnectionNode.Model.Connection.Name);
                this.MessageService.ShowError(this.ShellService.ShellView, e.Message);
            }
        }

        protected override void Close(bool aFreeDataContext)
        {
            base.Close(true);

            this.FNavigationNodeData.PropertyChanged -= OnNavigationNodePropertyChanged;
            this.FNavigationNodeData.ConnectionChanging -= OnConnectionChanging;
            this.FNavigationNodeData.ConnectionChanged -= OnConnectionChanged;
            optionService.Options.PropertyChanged -= OnOptionsPropertyChanged;
            optionService.Options.IntelligenceLevelOption.PropertyChanged -= OnIntelligenceLevelOptionChanged;
        }

        void OnNavigationNodePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The sender is cast directly, so this handler expects only BaseNavigationNodeData
            // senders. A HasChanged change re-evaluates whether save can run.
            var model = (BaseNavigationNodeData)sender;

            if (e.PropertyName == ExpressionHelper.Name(() => model.HasChanged))
            {
                this.saveCommand.RaiseCanExecuteChanged();
            }
        }

        protected override void OnDataModel_PropertyChanged(string aPropertyName)
        {
            base.OnDataModel_PropertyChanged(aPropertyName);

            // This is the reverse of OnInitialized, which seeds EnableFullPower from the options:
            // toggling it in the model writes it back to the option service.
            if (aPropertyName == PropertyHelper.Name<SQLTuningDataModel>(p => p.EnableFullPower))
            {
                this.optionService.SetEnableFullPower(DataModel.EnableFullPower);
            }
        }

        /// <summary>
        /// Kiểm tra View có thể close hay không (có thông báo nếu có lỗi hoặc thông tin được thay đổi)
        /// </summary>
        public override bool CanClose()
        {
            // The checks run in order. Busy keeps the view open. IgnoreChanged closes without a
            // prompt, and so does an analysis with no simulations. Otherwise, unsaved changes
            // raise a three-way question: cancel (null) keeps the view open, yes saves then
            // closes, and no closes without saving.
            if (this.IsWorking)
            {
                this.MessageService.ShowWarning(this.ShellService.ShellView, StringResources.NavigationNode_IsBusyness_Warning);
                return false;
            }

            if (this.FNavigationNodeData.IgnoreChanged)
            {
                return true;
            }

            if (this.FNavigationNodeData.CommandType == NavigationNodeCommandType.Analysis)
            {

                if (this.DataModel.ListSQLSimulation.Count == 0)
                {
                    return true;
                }
            }

            if (this.FNavigationNodeData.HasChanged)
            {
                bool? option = this.MessageService.ShowQuestion(this.ShellService.ShellView, StringResources.IndividualSQL_Save_Question_Text);
                if (!option.HasValue)
                {
                    return false;
                }
                else
                {
                    if (option.Value)
                    {
                        this.SaveNavigationNode();
                    }
                }
            }

            return true;
        }

        protected override void OnWorkFinished()
        {
            // Finished work marks a loaded node as updated, the same rule applied to list changes.
            base.OnWorkFinished();

            this.EnsureCommandType();
        }

        #endregion

        /// <summary>
        /// This always reports success after resetting.
        /// </summary>
        private bool RefreshSimulations()
        {
            this.DoReset();
            return true;
        }

        private void OnSaveTaskCompleted(Task t)
        {
            this.HandleSaveCompleted(t);
        }

        private void OnPurgeRequested(object param)
        {
            // Purge runs before reset; test-run completion and simulation refresh use the same
            // pair.
            this.PurgeSQLs();
            this.DoReset();
        }

        private bool MatchesConnectionUser(DatabaseUser user)
        {
            return user.UserName.ToUpperInvariant() == this.ConnectionNode.Model.Connection.User.ToUpperInvariant();
        }

        private void OnTestRunFinished(object param)
        {
            // A finished test run ends the test-run state and also purges and resets. A cancelled
            // one, below, only ends the state.
            this.TestRunSimulationData.TestRunSimulationFinished();
            this.PurgeSQLs();
            this.DoReset();
        }

        private void OnSimulationsRefreshed(object param)
        {
            this.PurgeSQLs();
            this.DoReset();
        }

        private void ClearPendingAction()
        {
            // Clearing the pending action also re-evaluates the command that clears it.
            this.pendingAction = null;
            this.clearPendingCommand.RaiseCanExecuteChanged();
        }

        private void OnProgressTick(object param)
        {
            // Each tick adds 33 and stops at 100; for example 0, 33, 66, 99, then 100 instead of
            // 132.
            CurrentProcessPercent = Math.Min(CurrentProcessPercent + 33, 100);
        }

        private void OnTestRunCancelled(object param)
        {
            this.TestRunSimulationData.TestRunSimulationFinished();
        }

        private void OnLoadTaskCompleted(Task t)
        {
            this.HandleTestRunCompleted(t);
        }

        private void OnSimulationSelected(object param)
        {
            this.SetSelectedSimulation((SQLSimulation)param);
        }

        /// <summary>
        /// Both names are upper-cased with the invariant culture, so the match ignores case.
        /// OnInitialized uses it to preselect the schema.
        /// </summary>
        private bool IsConnectionUserSchema(DatabaseUser user)
        {
            return user.UserName.ToUpperInvariant() == this.ConnectionNode.Model.Connection.User.ToUpperInvariant();
        }

        private bool MatchesSelectedSchema(DatabaseUser user)
        {
            // SelectedSchema must be non-null here; the check in InitRealTimePagaData tests for
            // null before calling this.
            return user.UserName.ToUpper() == this.DataModel.SelectedSchema.UserName.ToUpper();
        }
    }
}
