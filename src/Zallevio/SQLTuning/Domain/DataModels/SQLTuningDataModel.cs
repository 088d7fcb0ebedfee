/*
 * Keeps a list of SQL simulations together with values derived from it: the one original
 * simulation, the largest statistic value under the current criteria, and the best simulation. In
 * limited mode it also keeps a best alternative that is not limited. Replacing ListSQLSimulation
 * moves the CollectionChanged subscription to the new list, and the property-change override then
 * subscribes to each item and recomputes everything. After that, added, removed and reset items
 * and each simulation's Statistic changes keep the derived values current. TestRunAllOptions is a
 * plain options holder whose constructor creates default retrieval, termination and criteria
 * objects.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Waf.Foundation;
using Zallevio.Infrastructure.Business;
using Zallevio.Module.Common.Business.DataModel;
using Zallevio.Module.Common.Interface;
using Zallevio.SQLTuning.Business.TestRun;
using Zallevio.SQLTuning.Domain.Utils;
using Zallevio.SQLTuning.Interfaces;
using Zallevio.ControlLibrary.Common.Utils;


namespace Zallevio.SQLTuning.Domain.DataModels
{
    [Serializable]
    public class SQLTuningDataModel : Model
    {
        public const int NUMBER_OF_SIMULATION_LIMIT = 30;

        /// <summary>
        /// Fields marked NonSerialized are left at their default after serialization, so the list,
        /// the cached simulations, the criteria and the options have to be set again.
        /// </summary>
        [NonSerialized]
        private ObservableCollection<SQLSimulation> FListSQLSimulation;

        private int FTotalSQLScenarios;
        private int FTotalEstimatedScenarios;
        [NonSerialized]
        private SQLSimulation FOriginalSimulation;
        [NonSerialized]
        private SQLSimulation FBestSimulation;
        [NonSerialized]
        private SQLSimulation FBestAlternativeInLimitation;

        /// <summary>
        /// Largest criterion value among simulations that have a Statistic, or 0 when none do.
        /// </summary>
        private long FMaxPlanStatisticValue;
        [NonSerialized]
        private BestSQLCriteria FCriteria;

        private DatabaseUser FSelectedSchema;
        [NonSerialized]
        private ITestRunOptions FOptions;
        private bool FEnableFullPower = false;
        [NonSerialized]
        private bool FIsLimitedVersion = false;

        public SQLTuningDataModel()
        {
        }

        public ObservableCollection<SQLSimulation> ListSQLSimulation
        {
            get { return FListSQLSimulation; }
            set
            {
                // Unhooks the old list first so its later changes no longer reach this model.
                if (FListSQLSimulation != null)
                {
                    FListSQLSimulation.CollectionChanged -= FListSQLSimulation_CollectionChanged;
                }
                SetProperty(ref FListSQLSimulation, value);
                if (FListSQLSimulation != null)
                {
                    FListSQLSimulation.CollectionChanged += FListSQLSimulation_CollectionChanged;
                }
            }
        }

        public int TotalSQLScenarios
        {
            get { return FTotalSQLScenarios; }
            set { SetProperty(ref FTotalSQLScenarios, value); }
        }

        public int TotalEstimatedScenarios
        {
            get { return FTotalEstimatedScenarios; }
            set { SetProperty(ref FTotalEstimatedScenarios, value); }
        }

        public SQLSimulation OriginalSimulation
        {
            get
            {
                // SingleOrDefault throws if more than one simulation has the Original type, so the
                // list must hold at most one.
                if (!FListSQLSimulation.IsEmpty())
                {
                    FOriginalSimulation = FListSQLSimulation.SingleOrDefault(o => o.Type == PlanGenerationType.Original);
                }
                else
                {
                    FOriginalSimulation = null;
                }
                return FOriginalSimulation;
            }
        }

        public SQLSimulation BestSimulation
        {
            get
            {
                return FBestSimulation;
            }
            private set { SetProperty(ref FBestSimulation, value); }
        }

        public SQLSimulation BestAlternativeInLimitation
        {
            get
            {
                return FBestAlternativeInLimitation;
            }
            private set { SetProperty(ref FBestAlternativeInLimitation, value); }
        }

        public long MaxPlanStatisticValue
        {
            get
            {
                return FMaxPlanStatisticValue;
            }
            private set
            {
                SetProperty(ref FMaxPlanStatisticValue, value);
            }
        }

        public BestSQLCriteria Criteria
        {
            get { return FCriteria; }
            set
            { SetProperty(ref FCriteria, value); }
        }

        public DatabaseUser SelectedSchema {
            get { return FSelectedSchema; }
            set { SetProperty(ref FSelectedSchema, value); }
        }

        public ITestRunOptions Options
        {
            get { return FOptions; }
            set { SetProperty(ref FOptions, value); }
        }

        public bool EnableFullPower
        {
            get { return FEnableFullPower; }
            set { SetProperty(ref FEnableFullPower, value); }
        }

        public bool IsLimitedVersion
        {
            get { return FIsLimitedVersion; }
            set { SetProperty(ref FIsLimitedVersion, value); }
        }

        private void FListSQLSimulation_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Added items are only subscribed here. The maximum and the best simulation are
            // updated when an item's Statistic changes.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                if (e.NewItems != null)
                {
                    foreach (var item in e.NewItems)
                    {
                        var newSimulation = (SQLSimulation)item;
                        newSimulation.PropertyChanged += SimulationPropertyChanged;
                        if (newSimulation.Type == PlanGenerationType.Original)
                        {
                            RaisePropertyChanged(PropertyExtension.GetPropertyName(() => OriginalSimulation));
                        }
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                if (e.OldItems != null)
                {
                    foreach (var item in e.OldItems)
                    {
                        var oldSimulation = (SQLSimulation)item;
                        oldSimulation.PropertyChanged -= SimulationPropertyChanged;
                        // The maximum is rebuilt from the remaining items because the removed item
                        // may have held it.
                        FindMaxValue();
                        // A full best search runs only when the removed item was the current best
                        // or the current alternative.
                        if (oldSimulation.Equals(BestSimulation) || oldSimulation.Equals(BestAlternativeInLimitation))
                        {
                            FindBestSimulation();
                        }
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A Reset carries no list of old items, so every derived value is rebuilt from the
                // current contents.
                FindMaxValue();
                FindBestSimulation();
                RaisePropertyChanged(PropertyExtension.GetPropertyName(() => OriginalSimulation));
            }
        }

        private void SimulationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var simulation = (SQLSimulation)sender;

            // Only Statistic changes matter. The changed simulation is passed on so the best
            // search can decide from it and the current best alone.
            if (e.PropertyName == PropertyExtension.GetPropertyName(() => simulation.Statistic))
            {
                Compare2MaxValues(simulation);
                FindBestSimulation(simulation);
                if (simulation.Type == PlanGenerationType.Original)
                {
                    RaisePropertyChanged(PropertyExtension.GetPropertyName(() => OriginalSimulation));
                }
            }
        }

        /// <summary>
        /// Runs for every property notification, including those raised by SetProperty in the
        /// setters above.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.PropertyName == "ListSQLSimulation")
            {
                // The literal matches the property name and fires when a new list is assigned. For
                // an empty list nothing needs subscribing or computing.
                if (ListSQLSimulation.IsEmpty()) { return; }

                // Reading OriginalSimulation refreshes the cached field. The notification is
                // raised only when no original is found.
                if (OriginalSimulation == null)
                {
                    RaisePropertyChanged(PropertyExtension.GetPropertyName(() => OriginalSimulation));
                }

                foreach (var simulation in ListSQLSimulation)
                {
                    // Subscribes the items already in the new list; later additions go through the
                    // collection handler.
                    simulation.PropertyChanged += SimulationPropertyChanged;
                }
                FindMaxValue();
                FindBestSimulation();
            }
            else if (e.PropertyName == PropertyExtension.GetPropertyName(() => IsLimitedVersion) ||
                e.PropertyName == PropertyExtension.GetPropertyName(() => EnableFullPower) ||
                e.PropertyName == PropertyExtension.GetPropertyName(() => Criteria))
            {
                // The criteria decide which statistic value is compared, and the two flags decide
                // whether an alternative is kept. A change to any of them therefore rebuilds the
                // maximum and the best.
                FindMaxValue();
                FindBestSimulation();
            }
        }

        private void FindMaxValue()
        {
            // Example: values 120 and 80 plus one simulation with no Statistic give 120; no
            // simulation with a Statistic gives 0.
            var simulations = ListSQLSimulation.Where(o => o.Statistic != null).ToList();
            if (simulations.IsEmpty())
            {
                MaxPlanStatisticValue = 0;
            }
            else
            {
                MaxPlanStatisticValue = simulations.Max(o => SQLSimulationUtils.GetStatisticValueByCriteria(o.Statistic, Criteria));
            }
        }

        private void Compare2MaxValues(SQLSimulation simulation)
        {
            // A cleared Statistic may have been the maximum, so the whole list is scanned again.
            if (simulation.Statistic == null)
            {
                FindMaxValue();
                return;
            }
            var simulationValue = SQLSimulationUtils.GetStatisticValueByCriteria(simulation.Statistic, Criteria);
            // Can only raise the maximum. With a maximum of 120, a value of 150 makes it 150 and a
            // value of 90 leaves it at 120.
            if (MaxPlanStatisticValue < simulationValue)
            {
                MaxPlanStatisticValue = simulationValue;
            }
        }

        private void FindBestSimulation(SQLSimulation newSimulation = null)
        {
            // Candidates need a Statistic and a non-negative criterion value. When the original
            // has a row count, a candidate must return the same count. Example: with an original
            // RowCount of 500, a plan returning 480 rows is excluded.
            var originalRowCount = OriginalSimulation?.Statistic?.RowCount;
            var simulations = ListSQLSimulation
                                .Where(o => o.Statistic != null &&
                                SQLSimulationUtils.GetStatisticValueByCriteria(o.Statistic, Criteria) >= 0 &&
                                (originalRowCount == null || o.Statistic.RowCount == originalRowCount)).ToList();
            BestSimulation = GetBestSQLBasedOnCriteria(simulations, Criteria, newSimulation, BestSimulation);
            // In the limited version, when the best plan is limited, the alternative is chosen
            // only among plans that are not limited. In every other case it is cleared.
            if (IsLimitedVersion && BestSimulation != null)
            {
                if (BestSimulation.IsLimited)
                {
                    simulations = simulations.Where(o => o.IsLimited == false).ToList();
                    BestAlternativeInLimitation = GetBestSQLBasedOnCriteria(simulations, Criteria, newSimulation, BestAlternativeInLimitation);
                    return;
                }
            }
            BestAlternativeInLimitation = null;
        }

        /// <summary>
        /// Lower criterion values rank better. With no changed simulation it scans the whole list;
        /// with one, it tries to decide from that simulation and the current choice alone.
        /// </summary>
        private static SQLSimulation GetBestSQLBasedOnCriteria(
            System.Collections.Generic.IList<SQLSimulation> simulations,
            BestSQLCriteria bestSQLCriteria,
            SQLSimulation newSimulation = null,
            SQLSimulation currentSimulation = null)
        {
            if (simulations.IsEmpty())
            {
                return null;
            }

            if (newSimulation != null)
            {
                // When the changed simulation lost its Statistic and was the current choice
                // (matched by Name), a full scan runs. Otherwise the current choice stays.
                if (newSimulation.Statistic == null)
                {
                    if (currentSimulation != null && currentSimulation.Name == newSimulation.Name)
                    {
                        return GetBestSQLBasedOnCriteria(simulations, bestSQLCriteria);
                    }
                    else
                    {
                        return currentSimulation;
                    }
                }
                else
                {
                    // When there is no current choice, or the changed simulation is the current
                    // one and its value may have worsened, a full scan runs.
                    if (currentSimulation == null || currentSimulation.Equals(newSimulation))
                    {
                        return GetBestSQLBasedOnCriteria(simulations, bestSQLCriteria);
                    }
                    else
                    {
                        // A changed simulation that was filtered out of the candidates cannot
                        // replace the current choice.
                        if (simulations.Contains(newSimulation))
                        {
                            // The comparison is strict, so a tie keeps the current choice.
                            // Example: with the current one at 200, a new value of 150 wins and a
                            // new value of 200 does not.
                            if (newSimulation.Statistic.GetStatisticValueByCriteria(bestSQLCriteria) < currentSimulation.Statistic.GetStatisticValueByCriteria(bestSQLCriteria))
                            {
                                return newSimulation;
                            }
                            else
                            {
                                return currentSimulation;
                            }
                        }
                        else
                        {
                            return currentSimulation;
                        }

                    }
                }
            }

            // On a full scan, ties go to the earliest in list order. Example: values 300, 120, 120
            // select the first 120.
            var statisticsMin = simulations.Min(o => o.Statistic.GetStatisticValueByCriteria(bestSQLCriteria));
            return simulations.First(o => o.Statistic.GetStatisticValueByCriteria(bestSQLCriteria) == statisticsMin);
        }
    }

    [Serializable]
    public class TestRunAllOptions : ITestRunAllOptions
    {
        /// <summary>
        /// The nested option objects start out non-null. Mode and TestRunOrder keep the default
        /// values of their enums.
        /// </summary>
        public TestRunAllOptions()
        {
            Retrieval = new RunTimeRetrieval();
            Termination = new TerminationCriteria();
            TestRunCriteria = new TestRunCriteria();
        }

        public TestRunExecuteMode Mode
        {
            get; set;
        }

        public IRunTimeRetrieval Retrieval
        {
            get; set;
        }

        public ITerminationCriteria Termination
        {
            get; set;
        }

        public ITestRunCriteria TestRunCriteria
        {
            get; set;
        }

        public TestRunOrder TestRunOrder
        {
            get; set;
        }
    }
}
