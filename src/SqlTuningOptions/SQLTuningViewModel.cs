/*
 * Backs the tuning window: it saves the window's navigation node, exposes commands, picks
 * simulations for the compare dialog, keeps the SQL editor text in step with the selected
 * simulation, and creates and names new simulations. Everything reads and changes the simulation
 * list held in DataModel.ListSQLSimulation. When IsLimitedVersion is true, simulations flagged
 * IsLimited are left out of comparisons and their SQL is not shown. CreateSimulation adds a
 * simulation to that list before InitializeSimulation gives it its script and estimated plan, so
 * code that reads the list can meet a simulation that has no plan yet.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Waf.Applications;
using System.Windows;
using System.Windows.Input;
using System.Waf.Applications.Services;
using System.Collections.Concurrent;

using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;
using Zallevio.Infrastructure.Applications;
using Zallevio.Module.Common.Applications.ViewModels;
using Zallevio.Module.Common.Business;
using Zallevio.Infrastructure.Interface;
using Zallevio.Module.Common.Interface;
using Zallevio.SQLTuning.Business;
using Zallevio.SQLTuning.Applications.Views;
using Zallevio.SQLTuning.Domain.DataModels;
using Zallevio.SQLTuning.Interfaces;
using Zallevio.SQLTuning.Domain.Utils;
using Zallevio.Interfaces;

namespace SqlTuningOptions
{
    /// <summary>
    /// 튜닝 창
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal partial class SQLTuningViewModel : BaseZallevioViewModelWithDataModel<ISQLTuningView, SQLTuningDataModel>, IToolBarPageView
    {
        #region Event Handler

        /// <summary>
        /// 뷰에서 conect 버튼 클릭시
        /// </summary>
        void SaveNavigationNode()
        {
            // With no Value on the node, its Key is stored in its place, so Save below always gets
            // a value from the node.
            if (this.FNavigationNodeData.Value == null)
            {
                this.FNavigationNodeData.Value = this.FNavigationNodeData.Key;
            }

            this.dataIsolator.Save(this.DataModel, this.FNavigationNodeData.CreateTime, this.FNavigationNodeData.Key, this.FNavigationNodeData.Caption, this.FNavigationNodeData.Value);
            // The command type changes only after Save returns, so if Save throws, the node keeps
            // its old command type.
            this.FNavigationNodeData.CommandType = NavigationNodeCommandType.NewOpenImplicitly;
        }

        /// <summary>
        /// 연결없이 파일 연결시 저장여부, db 연결버튼 쪽 로직
        /// </summary>
        /// <returns></returns>
        bool CanSaveSimulations()
        {
            // All five conditions must hold: the node has changed, no work is running, at least
            // one simulation exists, the editor text is not blank, and the original simulation's
            // SQL is unchanged. The && chain short-circuits, so DataModel is known to be non-null
            // before OriginalSimulation is read.
            if (this.FNavigationNodeData.HasChanged == true
                && this.IsWorking == false
                && this.DataModel != null && this.DataModel.ListSQLSimulation != null && this.DataModel.ListSQLSimulation.Count > 0
                && !string.IsNullOrWhiteSpace(this.SQLEditorDisplayText)
                && this.DataModel.OriginalSimulation.IsSQLChanged == false
                )
            {
                return true;
            }

            return false;
        }

        #endregion

        #region Delegate commands

        #region CompareViewerCommand

        /// <summary>
        /// 튜너창에서 Compare 버튼 클릭시
        /// Compare 된 후 Compare Window가 Open된다.
        /// </summary>
        public ICommand ComparePlanCommand
        {
            get
            {
                return comparePlanCommand;
            }
        }

        /// <summary>
        /// 실행 계획 뷰어에서 상단의 "Compare" 버튼을 누르면 실행되는 이벤트
        /// 비교 계획 뷰어 Window를 Open한다.
        /// </summary>
        void ShowComparePlan()
        {
            // A compare view model is fetched from the container on each click.
            var view = base.Container.GetExportedValue<CompareTuningSimulationViewModel>();
            IEnumerable<SQLSimulation> selectedSimulation;
            SQLSimulation originSimulation, oldSimulation;
            // All three values are filled before the dialog opens.
            GetComparisonSimulations(out selectedSimulation, out originSimulation, out oldSimulation);
            view.ShowCompareDialog(this.ShellService.ShellView, selectedSimulation, originSimulation, oldSimulation);
        }

        /// <summary>
        /// 선택된 Simulation들을 Return
        /// </summary>
        /// <param name="pSelectedSimulation">선택된 simulation들</param>
        /// <param name="pOriginalSimulation">원본 SQL의 simulation</param>
        /// <param name="pOldSimulation">비교할 Simulation</param>
        private void GetComparisonSimulations(out IEnumerable<SQLSimulation> pSelectedSimulation, out SQLSimulation pOriginalSimulation, out SQLSimulation pOldSimulation)
        {
            List<SQLSimulation> resultList;

            if (this.IsLimitedVersion)
            {
                // A null selection becomes an empty list. Otherwise only selected items that
                // NotLimitedSimulation accepts are kept, and Sort orders them by SQLSimulation's
                // own comparison.
                resultList = this.SelectedSimulationList?.Where(s => SQLSimulation.NotLimitedSimulation(s)).ToList() ?? new List<SQLSimulation>();
                resultList.Sort();
                if (resultList.Count > SQLSimulation.MAX_LIST_SIZE)
                {
                    // When the filtered selection is longer than MAX_LIST_SIZE, the element at
                    // that index becomes the old simulation, and the filtered list is kept as the
                    // selection.
                    pOldSimulation = resultList[SQLSimulation.MAX_LIST_SIZE];
                }
                else if (resultList.Count == SQLSimulation.MIN_LIST_SIZE && resultList[SQLSimulation.ORIGIN_INDEX].Type == PlanGenerationType.Original)
                {
                    pOldSimulation = resultList[SQLSimulation.ORIGIN_INDEX];

                    // When exactly MIN_LIST_SIZE items remain and the first is the Original, the
                    // selection is dropped and replaced by every non-limited simulation in the
                    // data model. This list is in data-model order, because it is not sorted.
                    resultList = this.DataModel.ListSQLSimulation.Where(s => false == s.IsLimited).ToList();
                    pOldSimulation = resultList.Count > SQLSimulation.MIN_LIST_SIZE ? resultList[SQLSimulation.MIN_LIST_SIZE] : resultList[SQLSimulation.ORIGIN_INDEX];
                }
                else
                {
                    // Every other case also falls back to all non-limited simulations in the data
                    // model.
                    resultList = this.DataModel.ListSQLSimulation.Where(s => false == s.IsLimited).ToList();
                    // The old simulation is the entry at index MIN_LIST_SIZE if the list is longer
                    // than that; otherwise it is the entry at ORIGIN_INDEX.
                    pOldSimulation = resultList.Count > SQLSimulation.MIN_LIST_SIZE ? resultList[SQLSimulation.MIN_LIST_SIZE] : resultList[SQLSimulation.ORIGIN_INDEX];
                }

                // Whichever list survives must hold at least one entry, because ORIGIN_INDEX is
                // read from it directly.
                pOriginalSimulation = resultList[SQLSimulation.ORIGIN_INDEX];
            }
            else
            {
                // A null SelectedSimulationList makes the lifted comparison false, so the whole
                // data-model list is used. The selection is used only when it has more than
                // SELECTED_LIST_LIMIT items.
                resultList = this.SelectedSimulationList?.Count > SQLSimulation.SELECTED_LIST_LIMIT ? this.SelectedSimulationList.ToList() : this.DataModel.ListSQLSimulation.ToList();

                resultList.Sort();

                pOriginalSimulation = resultList[SQLSimulation.ORIGIN_INDEX];

                if (this.SelectedSimulation != null)
                {
                    // An explicitly selected simulation takes precedence as the old simulation,
                    // even if it is not in resultList.
                    pOldSimulation = this.SelectedSimulation;
                }
                else
                {
                    pOldSimulation = resultList.Count > SQLSimulation.MIN_LIST_SIZE ? resultList[SQLSimulation.MIN_LIST_SIZE] : resultList[SQLSimulation.ORIGIN_INDEX];
                }
            }


            // The selection handed out is resultList as it stands after any reassignment above.
            pSelectedSimulation = resultList;
        }
        #endregion

        #region AutoconnectCommand

        private bool CanAutoConnect()
        {
            if (!this.IsWorking)
            {
                // Auto-connect is allowed only while idle and only before any simulation exists.
                return this.DataModel.ListSQLSimulation.Any() == false;
            }
            return false;
        }

        /// <summary>
        /// 연결 지정 명령.
        /// </summary>
        public DelegateCommand AutoConnectCommand
        {
            get
            {
                // The command is created lazily on first access and reused afterwards.
                return autoConnectCommand ?? (autoConnectCommand = new DelegateCommand(AutoConnect));
            }
        }

        /// <summary>
        /// 연결 지정 명령 실행.
        /// </summary>
        private void AutoConnect()
        {
            this.CheckConnection(false);
        }

        #endregion

        #region SelectSimulationCommand

        /// <summary>
        /// 튜닝후 SQL 개채 선택
        /// </summary>
        public ICommand SelectSimulationCommand
        {
            get
            {
                if (this.selectSimulationCommand == null)
                {
                    // The command parameter reaches OnSimulationSelected as object.
                    this.selectSimulationCommand = new DelegateCommand(new Action<object>(this.OnSimulationSelected));
                }
                return this.selectSimulationCommand;
            }
        }

        private void SetSelectedSimulation(SQLSimulation pSimulation)
        {
            this.SelectedSimulation = pSimulation;
        }

        #endregion

        #region OpenOptionCommand

        /// <summary>
        /// 옵션 창 오픈
        /// </summary>
        public ICommand OpenOptionWindowCommand
        {
            get
            {
                if (openOptionWindowCommand == null)
                {
                    this.openOptionWindowCommand = new DelegateCommand(OpenOptionWindow);
                }
                return openOptionWindowCommand;
            }
        }

        private void OpenOptionWindow()
        {
            optionService.InvokeOpenOptionsWindow();
        }

        #endregion

        #region OpenLicenseWindowCommand

        /// <summary>
        /// 라이선스 Window Open ICommand
        /// </summary>
        public DelegateCommand OpenLicenseWindowCommand
        {
            get
            {
                return openLicenseWindowCommand;
            }
        }

        /// <summary>
        /// 라이선스 창 오픈
        /// </summary>
        private void ShowLicense()
        {
            // 라이선스 팝업 Open
            applicationService.ShowLicense();
        }

        #endregion

        #endregion

        #region Proterty Changed Event Handler

        /// <summary>
        /// Application 서비스 프로터티 이벤트 핸들러
        /// </summary>
        /// <param name="sender">이벤트 발생자</param>
        /// <param name="e">이벤트 EventArgs</param>
        void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The watched property name is taken from an expression rather than a string literal,
            // so it follows a rename of applicationService.IsLimitedVersion.
            string lPropertyName = ExpressionHelper.GetPropertyNameNoStringType(() => applicationService.IsLimitedVersion);

            if (e.PropertyName == lPropertyName)
            {
                // A change on the application service is re-raised as this view model's
                // IsLimitedVersion and copied into DataModel. The editor text is then refreshed,
                // because whether SQL is hidden depends on this flag.
                this.RaisePropertyChanged(ExpressionHelper.GetPropertyNameNoStringType(() => this.IsLimitedVersion));
                this.DataModel.IsLimitedVersion = this.IsLimitedVersion;
                UpdateSQLEditorText(this.SelectedSimulation);
            }
        }
        // SelectedSimulation 프로퍼티 이벤트 핸들러
        void OnSelectedSimulationChanged(SQLSimulation pSimulation)
        {
            UpdateSQLEditorText(pSimulation);
        }

        void UpdateSQLEditorText(SQLSimulation pSimulation)
        {
            // The editor is blanked when nothing is selected, or when the limited version is
            // active and the simulation is limited.
            if (pSimulation == null || (this.IsLimitedVersion == true && pSimulation.IsLimited == true))
            {
                this.SQLEditorDisplayText = string.Empty;
            }
            else
            {
                this.SQLEditorDisplayText = pSimulation.SQLScript.ToString();
            }
        }

        #endregion

        #region Instance Methods

        #region Protected methods

        /// <summary>
        /// PlanGenerationType을 Simulation, original 등으로 바꾼 명칭을 반환함
        /// </summary>
        /// <param name="pScenario">Simulation, original 등으로 바꿀 PlanGenationType</param>
        /// <returns></returns>
        private string GeneratePlanName(PlanGenerationType pScenario)
        {
            string lTitleKey;
            // The Original always gets its bare name with no counter.
            if (pScenario == PlanGenerationType.Original)
            {
                return PlanGenerationType.Original.ConvertText();
            }

            lTitleKey = pScenario.ConvertText();
            // Counter = existing simulations of this type + 1. With two of a type already in the
            // list, the name is the type text, NAME_SPLIT_CHAR, then 3. CreateSimulation calls
            // this before adding, so numbering starts at 1.
            var simulationCount = (this.DataModel.ListSQLSimulation.Count(s => s.Type == pScenario)) + 1;
            return string.Concat(lTitleKey, SQLSimulation.NAME_SPLIT_CHAR.ToString(), simulationCount.ToString());
        }

        /// <summary>
        /// SQL Simulation을 생성함
        /// </summary>
        /// <param name="pScenario">생성할 Simulation의 종류</param>
        /// <returns></returns>
        private SQLSimulation CreateSimulation(PlanGenerationType pScenario)
        {
            var DisplayTitle = this.GeneratePlanName(pScenario);

            bool isNextSimulationLimited;
            // Simulations are never limited in the full version, nor for the Original.
            if (this.IsLimitedVersion == false || pScenario == PlanGenerationType.Original)
            {
                isNextSimulationLimited = false;
            }
            else
            {
                // In the limited version, a new non-Original simulation is limited once the
                // non-limited simulations already in the list reach MIN_REMAING_NOT_LIMITED_COUNT.
                isNextSimulationLimited = this.DataModel.ListSQLSimulation.Count(s => false == s.IsLimited) >= SQLSimulation.MIN_REMAING_NOT_LIMITED_COUNT;
            }

            var newSimulation = new SQLSimulation(DisplayTitle, pScenario, isNextSimulationLimited);


            // The new simulation joins the list at once, before any script or plan is set.
            this.DataModel.ListSQLSimulation.Add(newSimulation);

            return newSimulation;
        }

        /// <summary>
        /// SimulationPool 및 Analyze 생성 메소드
        /// </summary>
        /// <param name="pEstimatePlanViewerSource"></param>
        /// <param name="pParseSQLString"></param>
        /// <param name="pSimulation"></param>
        private void InitializeSimulation(PlanViewerSource pEstimatePlanViewerSource, string pParseSQLString, SQLSimulation pSimulation)
        {
            // Initialize runs last, after both the script and the estimated plan have been
            // assigned.
            pSimulation.UpdateSQLScript(pParseSQLString);
            pSimulation.EstimatePlanViewData = pEstimatePlanViewerSource;
            pSimulation.Initialize();
        }

        /// <summary>
        /// Simulation, EstimatedPlan, Analyze 생성 메소드
        /// </summary>
        /// <param name="pScenario">생성할 Simulation의 종류</param>
        /// <param name="pParseSQLString">Hint 부여된 SQL 텍스트 문자열</param>
        /// <param name="pEstimatePlanViewerSource">Estimate Plan Viewer Source</param>
        /// <param name="pSimulation">Simulation 개체 (기본값 null)</param>
        private void InitializeSimulation(PlanGenerationType pScenario, string pParseSQLString, PlanViewerSource pEstimatePlanViewerSource, SQLSimulation pSimulation = null )
        {
            // Passing null creates and registers a new simulation; passing an existing one
            // re-initializes it in place.
            if (pSimulation == null)
            {
                pSimulation = CreateSimulation(pScenario);
            }
            // Notifies the bindings for SQL read-only and edit-enabled after the list may have
            // grown, and before the simulation is initialized.
            RaiseSQLTextPropertiesChanged();
            InitializeSimulation(pEstimatePlanViewerSource, pParseSQLString, pSimulation);
        }

        private void RaiseSQLTextPropertiesChanged()
        {
            this.RaisePropertyChanged(ExpressionHelper.GetPropertyNameNoStringType(() => this.IsSQLTextReadOnly));
            this.RaisePropertyChanged(ExpressionHelper.GetPropertyNameNoStringType(() => this.IsEnabledSQLEdit));
        }

        #endregion

        /// <summary>
        /// 시나리오가 있는지 여부를 알려주는 메소드
        /// </summary>
        private void RaiseHasScenarioChanged()
        {
            this.RaisePropertyChanged(ExpressionHelper.GetPropertyNameNoStringType(() => this.HasScenario));
        }

        /// <summary>
        /// 기본 SQL Tuning Level 계산 변수 초기화
        /// </summary>
        private void ResetScenarioCounts()
        {
            // Both counters go back to zero and HasScenario is raised, so bindings re-read it.
            this.DataModel.TotalSQLScenarios = 0;
            this.DataModel.TotalEstimatedScenarios = 0;
            this.RaiseHasScenarioChanged();
        }
        #endregion
    }
}
