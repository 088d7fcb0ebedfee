using System.Collections.ObjectModel;
using Xunit;
using Zallevio.Module.Common.Business.DataModel;
using Zallevio.Module.Common.Interface;
using Zallevio.SQLTuning.Domain.DataModels;
using Zallevio.SQLTuning.Interfaces;

namespace Zallevio.Tests.TuningBusiness
{
    public class BestSqlTests
    {
        private static PlanStatistic Statistic(long elapsed, long firstRow, long physicalReads, long cpu, long rows)
        {
            return new PlanStatistic { ElapsedTime = elapsed, ResponseTime = firstRow, PhysicalReads = physicalReads, CPUUsedByThisSession = cpu, RowCount = rows };
        }

        [Fact]
        public void BestSqlFollowsTheCriterionAndIgnoresAlternativesWithAnotherResult()
        {
            var original = new SQLSimulation("Original", PlanGenerationType.Original, false);
            var fast = new SQLSimulation("Alternative_1", PlanGenerationType.Next, false);
            var light = new SQLSimulation("Alternative_2", PlanGenerationType.Next, false);
            var wrongResult = new SQLSimulation("Alternative_3", PlanGenerationType.Next, false);
            var model = new SQLTuningDataModel { ListSQLSimulation = new ObservableCollection<SQLSimulation> { original, fast, light, wrongResult } };

            original.Statistic = Statistic(100, 50, 3, 30, 5);
            fast.Statistic = Statistic(40, 60, 20, 35, 5);
            light.Statistic = Statistic(70, 20, 9, 10, 5);
            wrongResult.Statistic = Statistic(1, 1, 1, 1, 4);

            Assert.Same(original, model.OriginalSimulation);
            Assert.Same(fast, model.BestSimulation);
            model.Criteria = BestSQLCriteria.FirstRowTime;
            Assert.Same(light, model.BestSimulation);
            model.Criteria = BestSQLCriteria.PhysicalReads;
            Assert.Same(original, model.BestSimulation);
            model.Criteria = BestSQLCriteria.CPUUsed;
            Assert.Same(light, model.BestSimulation);
            Assert.Equal(35, model.MaxPlanStatisticValue);

            // the best one measured again, and worse than another
            model.Criteria = BestSQLCriteria.ElapsedTime;
            fast.Statistic = Statistic(500, 60, 20, 35, 5);
            Assert.Same(light, model.BestSimulation);
            // the slowest removed, then all cleared
            model.ListSQLSimulation.Remove(fast);
            Assert.Equal(100, model.MaxPlanStatisticValue);
            model.ListSQLSimulation.Clear();
            Assert.Null(model.BestSimulation);
            Assert.Equal(0, model.MaxPlanStatisticValue);
        }

        [Fact]
        public void LimitedVersionNamesTheBestAlternativeItShows()
        {
            var original = new SQLSimulation("Original", PlanGenerationType.Original, false);
            var hidden = new SQLSimulation("Alternative_1", PlanGenerationType.Next, true);
            var shown = new SQLSimulation("Alternative_2", PlanGenerationType.Next, false);
            var model = new SQLTuningDataModel { ListSQLSimulation = new ObservableCollection<SQLSimulation> { original, hidden, shown } };
            original.Statistic = Statistic(100, 1, 1, 1, 5);
            hidden.Statistic = Statistic(10, 1, 1, 1, 5);
            shown.Statistic = Statistic(50, 1, 1, 1, 5);

            Assert.Same(hidden, model.BestSimulation);
            Assert.Null(model.BestAlternativeInLimitation);

            model.IsLimitedVersion = true;
            Assert.Same(hidden, model.BestSimulation);
            Assert.Same(shown, model.BestAlternativeInLimitation);
        }
    }
}
