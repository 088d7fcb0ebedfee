using System;
using System.Collections.Generic;
using System.Linq;
using Zallevio.Infrastructure.Applications.DataModel;
using SqlTuningOptions;
using Xunit;
using Zallevio.Infrastructure.Interface;
using Zallevio.Module.Common.Business.DataModel;
using Zallevio.Module.Common.Interface;
using Zallevio.Infrastructure.Applications.Views;
using Zallevio.SQLTuning.Applications.Views;
using Zallevio.SQLTuning.Domain.DataModels;
using Zallevio.SQLTuning.Interfaces;
using Zallevio.Tests.Options;

namespace Zallevio.Tests.SQLTuning
{
    [Collection("Registry")]
    public class SqlTuningPageTests : SqlTuningOptionsTest
    {
        private const string Join = "SELECT E.ENAME, D.DNAME FROM EMP E, DEPT D WHERE E.DEPTNO = D.DEPTNO AND E.DEPTNO = 10";

        [Fact]
        public void AutoTuneKeepsAlternativesWithNewPlansThenTestRunsThemAll()
        {
            using (var bed = new SqlTuningTestBed())
            {
                var level = (IntelligenceLevelOptions)bed.Options.Options.IntelligenceLevelOption;
                var page = bed.Open(bed.NewSession());

                // the toolbar's Auto Tune names the level it uses, and follows it
                var autoTune = page.ToolBarCommands.OfType<DynamicToolBarCommand>().Single();
                var changed = new List<string>();
                autoTune.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
                level.PredefinedLevel = PredefinedLevels.LevelTwo;
                level.Quota = 100;
                Assert.Contains(nameof(autoTune.Caption), changed);
                Assert.Contains(StringResources.SQLTuning_IntelligentLevel_LevelTwo, autoTune.Caption);

                Assert.False(autoTune.Command.CanExecute(null));
                page.SQLEditorDisplayText = Join;
                Assert.True(autoTune.Command.CanExecute(null));

                autoTune.Command.Execute(null);
                SqlTuningTestBed.WaitUntilIdle(page);

                var simulations = page.DataModel.ListSQLSimulation;
                var original = page.DataModel.OriginalSimulation;
                Assert.Equal(Join, original.SQLScript);
                Assert.NotNull(original.EstimatePlanViewData);
                var alternatives = simulations.Where(s => s.Type == PlanGenerationType.Next).ToList();
                Assert.True(alternatives.Count >= 3, "a join of two indexed tables has several plans");
                Assert.All(alternatives, a => Assert.Contains("/*+", a.SQLScript));
                for (int i = 0; i < simulations.Count; i++)
                {
                    for (int j = i + 1; j < simulations.Count; j++)
                    {
                        Assert.False(simulations[i].EstimatePlanViewData.Equals(simulations[j].EstimatePlanViewData.Steps), "two kept alternatives share a plan");
                    }
                }
                Assert.True(page.HasScenario);

                // unlicensed: the original and the first two alternatives are shown, the others are hidden
                Assert.Equal(new[] { false, false, false }, simulations.Take(3).Select(s => s.IsLimited));
                Assert.All(simulations.Skip(3), s => Assert.True(s.IsLimited));
                page.SelectedSimulation = alternatives[0];
                Assert.Equal(alternatives[0].SQLScript, page.SQLEditorDisplayText);
                page.SelectedSimulation = alternatives.Last();
                Assert.Equal(string.Empty, page.SQLEditorDisplayText);

                // the plans compared are the shown ones: the original on the left, the first alternative on the right
                CompareTuningSimulationViewModel compare = null;
                bed.Program.Dialogs[typeof(ICompareTuningSimulationView)] = view =>
                {
                    compare = (CompareTuningSimulationViewModel)view.DataContext;
                    return true;
                };
                page.SelectedSimulation = null;
                Assert.True(page.ComparePlanCommand.CanExecute(null));
                page.ComparePlanCommand.Execute(null);
                Assert.Equal(3, compare.DataModel.CompareSource.LeftCompareItemsSource.Count);
                Assert.Equal(original.Name, compare.DataModel.CompareSource.LeftCompareItem.Key);
                Assert.Equal(alternatives[0].Name, compare.DataModel.CompareSource.RightCompareItem.Key);
                // the original alone picked: the same two
                page.SelectedSimulationList = new List<SQLSimulation> { original };
                page.ComparePlanCommand.Execute(null);
                Assert.Equal(original.Name, compare.DataModel.CompareSource.LeftCompareItem.Key);
                Assert.Equal(alternatives[0].Name, compare.DataModel.CompareSource.RightCompareItem.Key);

                // the search is followed by a test run of all: each simulation is measured, and the best is the fastest
                Assert.Empty(bed.Messages.Errors);
                AssertMeasured(simulations);
                Assert.Equal(simulations.Min(s => s.Statistic.ElapsedTime), page.DataModel.BestSimulation.Statistic.ElapsedTime);
                Assert.False(page.IsProgressVisible);
                Assert.False(page.AbortCommand.CanExecute(null));
            }
        }

        /// <summary>A new session's page after Auto Tune of the join at the default level.</summary>
        private static SQLTuningViewModel AutoTuned(SqlTuningTestBed bed)
        {
            var page = bed.Open(bed.NewSession());
            page.SQLEditorDisplayText = Join;
            page.AutoTuneCommand.Execute(null);
            SqlTuningTestBed.WaitUntilIdle(page);
            return page;
        }

        /// <summary>Each simulation ran to its end and gave the rows of the join (ten employees of department 10).</summary>
        private static void AssertMeasured(IEnumerable<SQLSimulation> simulations)
        {
            Assert.All(simulations, s =>
            {
                Assert.True(((TestRunStatistic)s.RunStatistic).IsCompleted, s.Name);
                Assert.Equal(TestRunAbortType.NULL, ((TestRunStatistic)s.RunStatistic).AbortType);
                Assert.Equal(10, s.Statistic.RowCount);
                Assert.True(s.Statistic.ElapsedTime >= 0 && s.Statistic.ResponseTime <= s.Statistic.ElapsedTime);
            });
        }

        [Fact]
        public void AutoTuneAtTheDefaultLevelKeepsAnAlternativeWithAnotherPlan()
        {
            using (var bed = new SqlTuningTestBed())
            {
                var page = AutoTuned(bed);

                var original = page.DataModel.OriginalSimulation;
                Assert.Contains(page.DataModel.ListSQLSimulation, s => s.Type == PlanGenerationType.Next && !s.EstimatePlanViewData.Equals(original.EstimatePlanViewData.Steps));
            }
        }

        [Fact]
        public void TestRunOfTheCurrentSqlMeasuresItAndLeavesThePageReady()
        {
            using (var bed = new SqlTuningTestBed())
            {
                var page = bed.Open(bed.NewSession());
                // through the page's toolbar, the Test Run group's drop-down included
                var toolBar = page.ToolBarCommands.Concat(page.ToolBarCommands.OfType<GroupToolBarCommand>().SelectMany(g => g.ToolBars))
                    .ToDictionary(c => c.Caption, c => c.Command);
                page.SQLEditorDisplayText = Join;
                toolBar[StringResources.ToolBar_SQLTuning_GetPlan].Execute(null);
                Assert.Equal(PlanGenerationType.Original, page.SelectedSimulation.Type);

                toolBar[StringResources.ToolBar_SQLTuning_TestRunCurrent_Caption].Execute(null);
                SqlTuningTestBed.WaitUntilIdle(page);

                Assert.Empty(bed.Messages.Errors);
                AssertMeasured(new[] { page.SelectedSimulation });
                Assert.NotNull(page.SelectedSimulation.ActualPlanViewData);
                Assert.Same(page.SelectedSimulation, page.DataModel.BestSimulation);
                Assert.False(page.IsProgressVisible);
                Assert.False(toolBar[StringResources.ToolBar_SQLTuning_Abort].CanExecute(null));
                Assert.True(toolBar[StringResources.ToolBar_SQLTuning_TestRunCurrent_Caption].CanExecute(null));
            }
        }

        [Fact]
        public void TestRunOfTheSelectedAlternativesMeasuresThemAgainAndOnlyThem()
        {
            using (var bed = new SqlTuningTestBed())
            {
                var page = AutoTuned(bed);
                var simulations = page.DataModel.ListSQLSimulation.ToList();
                var before = simulations.Select(s => s.Statistic).ToList();

                page.SelectedSimulationList = new List<SQLSimulation> { simulations[1] };
                page.TestRunSelectedAlternativesCommand.Execute(null);
                SqlTuningTestBed.WaitUntilIdle(page);

                Assert.Empty(bed.Messages.Errors);
                AssertMeasured(simulations);
                Assert.NotSame(before[1], simulations[1].Statistic);
                Assert.Same(before[0], simulations[0].Statistic);
            }
        }

        [Fact]
        public void AbortDuringATestRunOfAllStopsIt()
        {
            using (var bed = new SqlTuningTestBed())
            {
                var page = AutoTuned(bed);
                var original = page.DataModel.OriginalSimulation;
                var alternatives = page.DataModel.ListSQLSimulation.Where(s => s.Type == PlanGenerationType.Next).ToList();
                Assert.NotEmpty(alternatives);

                // the user aborts as soon as the original, which runs first, is measured
                original.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == "Statistic" && original.Statistic != null)
                    {
                        page.AbortCommand.Execute(null);
                    }
                };
                page.SelectedSimulationList = new List<SQLSimulation> { page.SelectedSimulation }; // the grid's row after Auto Tune
                page.TestRunAllSimulationsCommand.Execute(null);
                SqlTuningTestBed.WaitUntilIdle(page);

                Assert.NotNull(original.Statistic);
                Assert.All(alternatives, a =>
                {
                    Assert.Null(a.Statistic);
                    Assert.Equal(TestRunAbortType.UserAborted, ((TestRunStatistic)a.RunStatistic).AbortType);
                });
                Assert.False(page.AbortCommand.CanExecute(null));
                Assert.True(page.TestRunCurrentCommand.CanExecute(null));
            }
        }

        [Fact]
        public void ASavedSessionIsLoadedBackWithItsSimulations()
        {
            using (var bed = new SqlTuningTestBed())
            {
                var session = bed.NewSession();
                var page = bed.Open(session);
                page.SQLEditorDisplayText = Join;
                page.GetPlanCommand.Execute(null);
                Assert.True(session.HasChanged);
                Assert.True(page.SaveCommand.CanExecute(null));
                page.SaveCommand.Execute(null);
                Assert.Equal(NavigationNodeCommandType.NewOpenImplicitly, session.CommandType);

                // the navigation lists the stored session and opens it from there
                var listed = bed.Sessions.BuildNavigationNodeList(bed.Node).Single(n => n.Key == session.Key);
                Assert.Equal(session.Caption, listed.Caption);
                var reopened = bed.Open(listed);
                var original = reopened.DataModel.OriginalSimulation;
                Assert.Same(original, reopened.SelectedSimulation);
                Assert.Equal(Join, original.SQLScript);
                Assert.Equal(page.DataModel.OriginalSimulation.Cost, original.Cost);
                Assert.Equal(Join, reopened.SQLEditorDisplayText);
                Assert.Equal(page.DataModel.ListSQLSimulation.Select(s => s.Name), reopened.DataModel.ListSQLSimulation.Select(s => s.Name));

                // its connection deleted, the session keeps its tab, which still closes
                Assert.True(((BaseNavigationNodeData)listed).ChangeConnection(null));
                reopened.Close();
            }
        }

        [Fact]
        public void TheOptionsAndTheLicenceOpenFromThePage()
        {
            using (var bed = new SqlTuningTestBed())
            {
                var page = bed.Open(bed.NewSession());
                App.OptionsViewModel options = null;
                bed.Program.Dialogs[typeof(IOptionsView)] = view =>
                {
                    options = (App.OptionsViewModel)view.DataContext;
                    return true;
                };
                page.OpenOptionWindowCommand.Execute(null);
                Assert.Same(options.OptionTabs[2], options.SelectedTab); // the SQL tuning tab

                Assert.True(page.IsLimitedVersion);
                page.OpenLicenseWindowCommand.Execute(null);
                Assert.Equal("ILicenseView.ShowDialog", bed.Program.Shown.Last());
            }
        }
    }
}
