using SqlTuningOptions;
using Xunit;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;
using Zallevio.Module.Common.Interface;
using Zallevio.SQLTuning.Applications.Views;
using Zallevio.SQLTuning.Domain.DataModels;

namespace Zallevio.Tests.SQLTuning
{
    public class ComparePlansTests
    {
        private sealed class CompareView : ICompareTuningSimulationView
        {
            public object DataContext { get; set; }
            public int Shown;
            public void ShowDialog(object owner) => Shown++;
        }

        private static SQLSimulation Simulation(string name, PlanGenerationType type, string sql)
        {
            var simulation = new SQLSimulation(name, type, false);
            simulation.UpdateSQLScript(sql);
            simulation.EstimatePlanViewData = new PlanViewerSource(sql, new[] { new PlanStep { ID = 0, ParentID = 0, Operation = "SELECT STATEMENT" } });
            return simulation;
        }

        [Fact]
        public void TheDialogOpensWithTheGivenLeftAndRightPlansAndChangesTheLeftOne()
        {
            var original = Simulation("Original", PlanGenerationType.Original, "SELECT * FROM EMP");
            var first = Simulation("Alternative_1", PlanGenerationType.Next, "SELECT /*+ FULL(EMP) */ * FROM EMP");
            var second = Simulation("Alternative_2", PlanGenerationType.Next, "SELECT /*+ INDEX(EMP) */ * FROM EMP");
            var view = new CompareView();
            var dialog = new CompareTuningSimulationViewModel(view);

            dialog.ShowCompareDialog(null, new[] { original, first, second }, original, second);

            Assert.Equal(1, view.Shown);
            var source = dialog.DataModel.CompareSource;
            Assert.Equal("Original", source.LeftCompareItem.Key);
            Assert.Equal("Alternative_2", source.RightCompareItem.Key);
            Assert.Equal(3, source.LeftCompareItemsSource.Count);

            dialog.ChangeLeftCompareItemCommand.Execute(first);
            Assert.Equal("Alternative_1", source.LeftCompareItem.Key);
            Assert.Equal(first.SQLScript, source.LeftCompareItem.SQLText);
        }
    }
}
