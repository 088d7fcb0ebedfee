/*
 * Models one SQL plan simulation, identified by its name and generation type, and raises change
 * notifications for its data. Setting EstimatePlanViewData or ActualPlanViewData passes through
 * the overridden OnPropertyChanged, which sets Cost from the root plan step. Once actual plan data
 * is present, it takes precedence over estimate data for Cost. Changes inside the run statistic
 * are re-raised as a RunStatistic change on this object. Simulations sort by generation type
 * first, then by the number after the first underscore in the name.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Waf.Foundation;

using Zallevio.Module.Common.Business.DataModel;
using Zallevio.Module.Common.Business.Parser;
using Zallevio.Module.Common.Interface;

using Annotations;
using Zallevio.SQLTuning.Interfaces;
using Zallevio.SQLTuning.Business.TestRun;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;
using Zallevio.ControlLibrary.Common.Utils;

namespace Zallevio.SQLTuning.Domain.DataModels
{
    [Serializable]
    public class SQLSimulation : Model, ISQLSimulation, IComparable, IComparePlanSQLDataModel
    {
        /// <summary>
        /// Separator used by CompareTo; the token after its first occurrence in Name must parse as
        /// an integer.
        /// </summary>
        public static char NAME_SPLIT_CHAR = '_';
        /// <summary>The index of the original SQL in a sorted list of simulations.</summary>
        public const int ORIGIN_INDEX = 0;
        /// <summary>A list that holds only the original SQL.</summary>
        public const int MIN_LIST_SIZE = 1;
        /// <summary>The index of the simulation compared with the original one.</summary>
        public const int MAX_LIST_SIZE = 1;
        /// <summary>More selected simulations than this are compared among themselves.</summary>
        public const int SELECTED_LIST_LIMIT = 1;
        /// <summary>How many simulations the limited version shows in full.</summary>
        public const int MIN_REMAING_NOT_LIMITED_COUNT = 3;
        private decimal FCost;
        private PlanStatistic FStatistic;
        private TestRunStatistic FRunStatistic;
        private ITestRunOptions FOptions;
        private List<DBObjectWithHint> FDBObjects;

        // estimate TAB And actual TAB에 대한 viewer data set 
        private PlanViewerSource FEstimatePlanViewData;
        private PlanViewerSource FActualPlanViewData;

        /// <summary>
        /// Set only through SetOriginalSQLChanged, so it can only become true on an Original
        /// simulation.
        /// </summary>
        private bool FIsSQLChanged;

        #region [ CONSTRUCTION ]

        /// <summary>
        /// SQLScript starts empty rather than null; Cost, statistics and plan data keep their
        /// defaults until assigned.
        /// </summary>
        public SQLSimulation(string name, PlanGenerationType type, bool aIsLimited)
        {
            Name = name;
            Type = type;
            IsLimited = aIsLimited;

            SQLScript = String.Empty;
        }

        /// <summary>
        /// Static predicate that keeps simulations not flagged as limited, for use with list
        /// filtering methods.
        /// </summary>
        public static bool NotLimitedSimulation(SQLSimulation aSimulation)
        {
            return !aSimulation.IsLimited;
        }

        public string Name { get; }

        public PlanGenerationType Type { get; }

        public bool IsLimited { get; }

        public decimal Cost
        {
            get { return this.FCost; }
            private set
            {
                this.SetProperty(ref this.FCost, value);
            }
        }

        /// <summary>
        /// Cost becomes the cost of the first step flagged IsRoot, e.g. a root step of 42 with a
        /// child of 10 gives 42; a null collection or one without a root step gives zero.
        /// </summary>
        void pRefreshCost(ObservableCollection<PlanStep> asteps)
        {
            if (asteps != null)
            {
                Cost = (asteps.FirstOrDefault((cstep) => cstep.IsRoot))?.Cost ?? decimal.Zero;
            }
            else if (asteps == null)
            {
                Cost = decimal.Zero;
            }
        }

        /// <summary>
        /// Forwards any change inside the statistic object as a change of Statistic itself.
        /// </summary>
        void SimulationStatistic_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(
                PropertyExtension.GetPropertyName(() => Statistic)));
        }

        public void Initialize()
        {
        }
        #endregion

        #region [ PROPERTIES ]

        public PlanStatistic Statistic
        {
            get { return FStatistic; }
            set
            {
                SetProperty(ref FStatistic, value);
            }
        }

        public ITestRunStatistic RunStatistic
        {
            get
            {
                return FRunStatistic;
            }
            set
            {
                // Detaches from the previous statistic first, so that object stops raising changes
                // on this simulation after it is replaced.
                if (FRunStatistic != null)
                {
                    FRunStatistic.PropertyChanged -= FRunStatistic_PropertyChanged;
                }


                // The cast accepts null, but any ITestRunStatistic that is not a TestRunStatistic
                // throws InvalidCastException.
                SetProperty(ref FRunStatistic, (TestRunStatistic)value);


                if (FRunStatistic != null)
                {
                    FRunStatistic.PropertyChanged += FRunStatistic_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Any inner property change is reported as RunStatistic, so bindings re-read the whole
        /// statistic.
        /// </summary>
        private void FRunStatistic_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(new PropertyChangedEventArgs( PropertyExtension.GetPropertyName(() => RunStatistic)));
        }



        public ITestRunOptions Options
        {
            get { return FOptions; }
            set
            {
                SetProperty(ref FOptions, value);
            }
        }

        public string SQLScript { get; private set; }

        /// <summary>
        /// The only way outside code can set SQLScript, since its setter is private.
        /// </summary>
        public void UpdateSQLScript(string aPlanScript)
        {
            SQLScript = aPlanScript;
        }

        public List<DBObjectWithHint> DBObjects
        {
            get { return FDBObjects; }
            set
            {
                SetProperty(ref FDBObjects, value);
            }
        }

        public PlanViewerSource EstimatePlanViewData
        {
            get { return FEstimatePlanViewData; }
            set
            {
                SetProperty(ref FEstimatePlanViewData, value);
            }
        }

        public PlanViewerSource ActualPlanViewData
        {
            get { return FActualPlanViewData; }
            set
            {
                SetProperty(ref FActualPlanViewData, value);
            }
        }

        public void SetOriginalSQLChanged(bool isChanged)
        {
            // Calls on non-Original simulations are ignored and leave IsSQLChanged unchanged.
            if (Type != PlanGenerationType.Original)
            {
                return;
            }
            IsSQLChanged = isChanged;
        }

        public bool IsSQLChanged
        {
            get { return FIsSQLChanged; }
            private set
            {
                SetProperty(ref FIsSQLChanged, value);
            }
        }

        #endregion

        #region [ IComparePlanSQLDataModel ]

        /// <summary>
        /// Plan comparison matches simulations by Name.
        /// </summary>
        public object CompareItemKey
        {
            get { return Name; }
        }

        #endregion

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The base call goes first, so listeners see the plan data change before the Cost
            // change raised by pRefreshCost.
            base.OnPropertyChanged(e);

            // estimate에대한 값이 변경됐을 때(이벤트가 set 될 때) ==> summary도 변경
            if (e.PropertyName == PropertyExtension.GetPropertyName(() => EstimatePlanViewData) && ActualPlanViewData == null)
            {
                pRefreshCost(EstimatePlanViewData?.Steps);
            }
            // Setting ActualPlanViewData to null does not recompute Cost, so the previous value
            // stays.
            if (e.PropertyName == PropertyExtension.GetPropertyName(() => ActualPlanViewData) && ActualPlanViewData != null)
            {
                pRefreshCost(ActualPlanViewData.Steps);
            }
        }

        #region [ ICOMPARABLE ]
        public int CompareTo(object obj)
        {
            // A null argument also fails this test and throws.
            if (!(obj is SQLSimulation))
            {
                throw new ArgumentException("다른 타입끼리");
            }

            var target = (SQLSimulation)obj;

            // Generation types are ordered by their enum values.
            var generationTypeCompareResult = Type.CompareTo(target.Type);

            if (generationTypeCompareResult != 0)
                return generationTypeCompareResult;

            // For example, "Tuned_2" and "Tuned_10" compare as 2 against 10, so this is numeric
            // rather than string order. A name without the separator throws
            // IndexOutOfRangeException, and a non-numeric token throws FormatException.
            var thisNo = Int32.Parse(Name.Split(NAME_SPLIT_CHAR)[1]);
            var targetNo = Int32.Parse(target.Name.Split(NAME_SPLIT_CHAR)[1]);

            return thisNo.CompareTo(targetNo);
        }
        #endregion ICOMPARABLE
    }
}
